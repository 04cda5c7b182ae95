/*
 * Sizes a touch button from screen fractions and, when a touch ends on it, sends its configured
 * callback name with the string "options" to the root MenuBase object.
 */
using UnityEngine;

namespace Menu
{
	public class Button : MonoBehaviour {
		public string title = "btn name";
		public string callback = "callback";

		public float baseWidth = 0.4f;
		public float baseHeight = 0.2f;
		
		private object callbackParams;
		private Transform menuBase;
		private Transform txt;
		
		private void Awake() {
			GrUtil.Init();
		}

		private void Init() {
			menuBase = transform.Find("/MenuBase");
			txt = transform.FindChild("Text");
			txt.guiText.fontSize = GrUtil.font40;
			txt.guiText.text = title;

			SetButtonSize();
		}

		protected virtual void SetButtonSize() {
			// The inset is centred on the object, e.g. on a 1280×720 screen with the default sizes
			// it is 512×144 at (-256, -72).
			float w = Screen.width * baseWidth;
			float h = Screen.height * baseHeight;
			float x = - 0.5f * w;
			float y = - 0.5f * h;
			guiTexture.pixelInset = new Rect(x, y, w, h);
		}

		// Use this for initialization
		void Start () {
			Init();
		}
	
		// Update is called once per frame
		void Update () {
			if (Input.touchCount > 0) {
				if (Input.GetTouch(0).phase == TouchPhase.Ended) {
					if (guiTexture.HitTest(Input.GetTouch(0).position)) {
						// The callback can be any method name on MenuBase, including private ones.
						menuBase.SendMessage(callback, "options");
					}
				}
			}
		}
	}
}
