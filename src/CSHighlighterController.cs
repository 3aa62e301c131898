using UnityEngine;
using HighlightingSystem;

public class CSHighlighterController : MonoBehaviour
{
	protected Highlighter h;
	
	void Awake()
	{
		h = GetComponent<Highlighter>();
		// Adds a Highlighter when none is attached, so Start can always use h.
		if (h == null)
			h = gameObject.AddComponent<Highlighter>();
	}
	
	// Use this for initialization
	void Start () {
		h.FlashingOn(
			new Color(1, 0, 0, 0), // Transparent red
			new Color(1, 0, 0, 1), // Opaque red
			3.0f); // How many seconds will the highlight fade in and out for
	}
}
