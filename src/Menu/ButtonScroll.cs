/*
 * Base class for buttons inside scrolling lists. It remembers where a touch began on the texture
 * and calls DoTouch only if the touch ends less than 10% of the screen height away, so a drag
 * counts as a scroll.
 */
using UnityEngine;

namespace Menu
{
	public class ButtonScroll : MonoBehaviour {
		private Vector2 touchPosition = Vector2.zero;
		/// <summary>
		/// The threshold is read from the screen height once, when the component is created.
		/// </summary>
		private float swipeLimit = Screen.height * 0.1f;
		
		protected virtual void DoTouch() {}
		// Update is called once per frame
		void Update () {
			if (Input.touchCount > 0) {
				if (guiTexture.HitTest(Input.GetTouch(0).position)) {
				switch (Input.GetTouch(0).phase) {
					case TouchPhase.Ended:
					{
						if (Vector2.Distance(Input.GetTouch(0).position, touchPosition) < swipeLimit) {
							DoTouch();
						}
						break;
					}
					case TouchPhase.Began:
					{
						// The start point is only recorded while the touch is over this button.
						touchPosition = Input.GetTouch(0).position;
						break;
					}
				}
				}
			}
		}
	}
}
