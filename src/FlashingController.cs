/*
 * Runs the base Start, then waits flashingDelay seconds before the highlighter begins flashing
 * between the two colours at flashingFrequency.
 */
using UnityEngine;
using System.Collections;
using HighlightingSystem;

public class FlashingController : HighlighterController
{
	public Color flashingStartColor = Color.blue;
	public Color flashingEndColor = Color.cyan;
	public float flashingDelay = 2.5f;
	public float flashingFrequency = 2.0f;
	
	void Start()
	{
		base.Start();
		StartCoroutine(DelayFlashing());
	}
	
	protected IEnumerator DelayFlashing()
	{
		yield return new WaitForSeconds(flashingDelay);
		h.FlashingOn(flashingStartColor, flashingEndColor, flashingFrequency);
	}
}
