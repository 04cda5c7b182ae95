/*
 * A settings button sized as a square 12% of the screen height. When a touch ends on it, it sends
 * ShowInputUsername to MenuBase, which opens or closes the name form. Hide and Show match the
 * messages Base sends to its ButtonSetting child.
 */
using UnityEngine;

namespace Menu
{
	public class ButtonUsername : MonoBehaviour {
		private Transform txt;
		private Transform menuBase;
		
		private void Awake() {
			menuBase = transform.Find("/MenuBase");
			txt = transform.FindChild("Text");
		}
		
		// Use this for initialization
		void Start () {
			guiTexture.pixelInset = new Rect(
				-0.06f * Screen.height, -0.06f * Screen.height, 
				0.12f * Screen.height, 0.12f * Screen.height);
		}

		private void Hide() {
			// Hide moves the button outside the 0–1 viewport range.
			transform.position = new Vector3(-1, -1, -1);
		}

		private void Show() {
			// Show puts the button near the bottom-left corner of the screen.
			transform.position = new Vector3(0.1f, 0.1f, 2);
		}
		
		// Update is called once per frame
		void Update () {
			if (Input.touchCount > 0) {
				if (Input.GetTouch(0).phase == TouchPhase.Ended) {
					if (guiTexture.HitTest(Input.GetTouch(0).position)) {
						menuBase.SendMessage("ShowInputUsername");
					}
				}
			}
		}
	}
}
