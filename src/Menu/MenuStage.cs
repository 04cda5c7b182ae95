/*
 * Builds 20 stage-select rows numbered 1 to 20, spaced 0.2 apart from y 0.1 in the scroll area.
 * The list opens with an offset of 0.1 minus 0.2 for each stage that GrUser's s_id exceeds 4, so
 * s_id 7 gives -0.5. Its back button returns to "ShowMain".
 */
using UnityEngine;

namespace Menu {
	public class MenuStage : MenuScroll {
		public Transform btnStageBase;
		private Transform[] buttons;

		void Start () {
			btnCount = 20;
			btnHeight = 0.2f;
			btnMargin = 0.05f;
			scrollHeight = btnCount * btnHeight;
			btnZ = 2f;
			GenerateButtons();
			SetButtonSize();
			
			previosShow = "ShowMain";			
		}
		
		private void GenerateButtons () {
			buttons = new Transform[btnCount];
			for (int i = 0; i < btnCount; ++i){
				buttons[i] = Instantiate(btnStageBase, new Vector3(0.75f, i * (btnHeight) + 0.1f, btnZ), Quaternion.identity) as Transform;
				buttons[i].parent = scroll;
				buttons[i].position = new Vector3(0.75f, i * (btnHeight) + 0.1f, btnZ);
				buttons[i].GetComponent<ButtonStage>().SetNumber(i + 1);
			}
			int no_stage = GrUser.Get<int>("s_id");
			no_stage = (no_stage - 4) < 0 ? 0 : (no_stage - 4);
			InitScroll(0.1f - (btnHeight) * no_stage);
		}
	}
}
