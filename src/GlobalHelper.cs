using UnityEngine;

public class GlobalHelper {
	
	/// <summary>
	/// A font size given for a screen 1080 pixels wide, scaled to the screen's width.
	/// </summary>
	public static int FONT_SIZE (int size) {
		return Mathf.RoundToInt(size * Screen.width / 1080f);
	}
}
