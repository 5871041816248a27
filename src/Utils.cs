using UnityEngine;

public class Utils {

	/// <summary>
	/// The pads were laid out for an 800-pixel-wide screen; scales x to the screen's width.
	/// </summary>
	public static float getX(float x)
	{
		return x * Screen.width / 800;
	}
}
