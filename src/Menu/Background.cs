/*
 * Sizes the menu's GUI background texture to the current screen when the scene starts.
 */
using UnityEngine;

namespace Menu {
	public class Background : MonoBehaviour {
		void Awake() {
			GrUtil.Init();
		}

		void Start() {
			float backGrWidth = Screen.width * 0.4f;
			float backGrHeight = Screen.height * 0.96f;
			// Negative half-size offsets center the inset; an 800 px wide screen gives width 320
			// and x -160.
			float backGrX = -0.5f * backGrWidth;
			float backGrY = -0.5f * backGrHeight;
			guiTexture.pixelInset = new Rect(backGrX, backGrY,
			                                 backGrWidth, backGrHeight);
		}
	}
}
