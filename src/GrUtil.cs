/*
 * Scales font sizes to the screen height and picks English or Japanese text by the system
 * language.
 */
using UnityEngine;

public static class GrUtil {
	public static int font24;
	public static int font32;
	public static int font40;
	public static int font60;
	public static int font100;

	// font sizes are made for a 720 pixel high screen
	public static void Init() {
		// On a 1080 pixel high screen the scale is 1.5, so font24 is 36.
		float scale = Screen.height / 720f;
		font24 = (int)(24 * scale);
		font32 = (int)(32 * scale);
		font40 = (int)(40 * scale);
		font60 = (int)(60 * scale);
		font100 = (int)(100 * scale);
	}

	public static string SelectMessage(string en, string ja) {
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			return ja;
		}
		return en;
	}

	// { en, ja }
	public static string SelectMessage(string[] messages) {
		return SelectMessage(messages[0], messages[1]);
	}
}
