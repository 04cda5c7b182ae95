/*
 * A play button: when a touch ends on it, it starts the stage stored under "s_cur"/"s_cur_sub" and
 * loads the "trans" scene.
 */
using UnityEngine;

namespace Menu
{
	public class ButtonPlay : MonoBehaviour {
		private Transform btnText;
		private Transform menuBase;
		
		private void Awake() {
			GrUtil.Init();
		}
		
		// Use this for initialization
		void Start () {
			btnText = transform.FindChild("Text");
			menuBase = transform.Find("/MenuBase");
			
			// The button is 20%×16% of the screen, centred on its position.
			float w = Screen.width * 0.2f;
			float h = Screen.height * 0.16f;
			float x = - 0.5f * w;
			float y = - 0.5f * h;
			guiTexture.pixelInset = new Rect(x, y, w, h);
			btnText.guiText.fontSize = GrUtil.font40;
		}
		
		// Update is called once per frame
		void Update () {
			if (Input.touchCount > 0) {
				if (Input.GetTouch(0).phase == TouchPhase.Ended) {
					if (guiTexture.HitTest(Input.GetTouch(0).position)) {
						GrUser.StartStage(GrUser.Get<int>("s_cur"), GrUser.Get<int>("s_cur_sub"));
						Application.LoadLevel("trans");
					}
				}
			}
		}
	}
}
