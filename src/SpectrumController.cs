/*
 * Cycles the highlighter's constant colour through a hue spectrum every frame.
 */
using UnityEngine;

public class SpectrumController : HighlighterController
{
	float counter;
	public float speed = 200f;
	readonly int period = 1530; //255 * 6
	
	void Update()
	{
		base.Update();
		int x = (int)counter;
		Color color = new Color(GetColorValue(1020, x), GetColorValue(0, x), GetColorValue(510, x));
		h.ConstantOnImmediate(color);
		counter += Time.deltaTime * speed;
		counter %= period;
	}
	
	/// <summary>
	/// Each channel follows a trapezoid over the period: it rises over 0–254, holds 255 until 765,
	/// falls to 1020, then stays at 0. Offsets of 0, 510 and 1020 place the channels a third of the
	/// period apart.
	/// </summary>
	float GetColorValue(int offset, int x)
	{
		int result = 0;
		x = (x - offset) % period;
		if (x < 0) x += period;
		if (x < 255) result = x;
		if (x >= 255 && x < 765) result = 255;
		if (x >= 765 && x < 1020) result = 1020 - x;
		return result / 255.0f;
	}
}
