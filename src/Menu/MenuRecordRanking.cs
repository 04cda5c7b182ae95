using UnityEngine;

namespace Menu {
	/// <summary>
	/// Weekly ranking of one stage in 30 rows; Previous sends ShowRecord to the menu base.
	/// </summary>
	public class MenuRecordRanking : MenuScroll {
		public Transform btnRankingBase;
		private Transform[] buttons;

		void Start () {
			previosShow = "ShowRecord";
			btnCount = 30;
			btnHeight = 0.16f;
			btnMargin = 0.02f;
			// (0.16 + 0.02) * 30 = 5.4.
			scrollHeight = (btnHeight + btnMargin) * btnCount;
			btnZ = 2f;
			GenerateButtons();
			SetButtonSize();
		}
		
		private void GenerateButtons () {
			buttons = new Transform[btnCount];
			for (int i = 0; i < btnCount; ++i){
				buttons[i] = Instantiate(btnRankingBase, new Vector3(0.75f, i * (btnHeight + btnMargin), btnZ), Quaternion.identity) as Transform;
				buttons[i].parent = scroll;
				buttons[i].position = new Vector3(0.75f, i * (btnHeight + btnMargin), btnZ);
			}
			InitScroll(0.1f);
		}
		
		private void UpdateRecords (global::Ranking.Ranking r) {
			for (int i = 0; i < btnCount; ++i){
				// The bottom row shows rank 30 and the top row rank 1. The lists hold rank 1
				// first, so rank r stands at index r - 1.
				int rank = btnCount - i;
				buttons[i].GetComponent<ButtonRecordRanking>().SetRanking(rank, r.score[rank - 1], r.userName[rank - 1], r.userId[rank - 1]);
			}
		}
	}
}
