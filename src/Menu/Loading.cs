/*
 * Lays out a full-screen loading screen: Start puts the bar a tenth of the screen height above
 * centre and the text a tenth below, sets their font sizes and stretches the background texture,
 * and SetLoadingMessage replaces the text.
 */
using UnityEngine;

namespace Menu {
	public class Loading : MonoBehaviour {	
		private Transform goText;
		private Transform goBar;
		private string barText = string.Empty;
		private int preI = 0;
		private float parameterTime = 0f;
	
		// Use this for initialization
		void Start () {
			goText = transform.Find("/Loading/Text");
			goBar = transform.Find("/Loading/Bar");
			goBar.guiText.pixelOffset = new Vector2(0f, 0.1f * Screen.height);
			goText.guiText.pixelOffset = new Vector2(0f, -0.1f * Screen.height);		
			goText.guiText.fontSize = GrUtil.font40;
			goBar.guiText.fontSize = GrUtil.font100;
			guiTexture.pixelInset = new Rect(-0.5f * Screen.width, -0.5f * Screen.height, Screen.width, Screen.height);
		}		
		
		void SetLoadingMessage(string msg){
			goText.guiText.text = msg;
		}
	}
}
