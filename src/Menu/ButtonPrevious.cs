/*
 * A Button that only swaps the base size for a smaller one, 10% of each screen dimension.
 */
using UnityEngine;

namespace Menu
{
	public class ButtonPrevious : Button {
		protected override void SetButtonSize() {
			float w = Screen.width * 0.1f;
			float h = Screen.height * 0.1f;
			float x = - 0.5f * w;
			float y = - 0.5f * h;
			guiTexture.pixelInset = new Rect(x, y, w, h);
		}
	}
}
