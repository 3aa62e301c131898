/*
 * After the base Awake, sets green start and end colors with zero delay and frequency, and
 * forwards FlashOn and FlashOff to h.
 */
using UnityEngine;

public class LightController : FlashingController
{
	void Awake()
	{
		base.Awake();

		//Initial Setting
		flashingStartColor = Color.green;
		flashingEndColor = Color.green;
		flashingDelay = 0f;
		flashingFrequency = 0f;
	}

    void Start()
    {
    }

	public void FlashOn()
	{
		h.FlashingOn(flashingStartColor, flashingEndColor, flashingFrequency);
	}

	public void FlashOff()
	{		
		h.FlashingOff();
	}
}
