// Share stand-in (SocialConnector): nothing is shared; the text, link and image are logged.
using UnityEngine;

public static class SocialConnector {
	public static void Share(string text, string url, string textureUrl) {
		Debug.Log("Share: text \"" + text + "\" url " + url + " image " + textureUrl);
	}
}
