/*
 * A stage tile on the records layer. SetNumber shows the stage's high score, or a locked notice. A
 * tap copies the high score into the ranking stored by SetRankingData and sends it to MenuBase,
 * which opens the ranking layer. Until a ranking has been stored, taps do nothing.
 */
using UnityEngine;

namespace Menu
{
	public class ButtonRecord : ButtonScroll {
		public int stageNumber;
		private int highScore;
		private Transform txt;
		private Transform menuBase;
		private Transform grWww;
		private bool requested = false;
		
		private Ranking.Ranking rankingData;
		
		private void Awake() {
			menuBase = transform.Find("/MenuBase");
			txt = transform.FindChild("Text");
			grWww = transform.Find("/GrWww");
			GrUtil.Init();
		}
		
		// Use this for initialization
		void Start () {
			float w = Screen.width * 0.3f;
			float h = Screen.height * 0.2f;
			float x = - 0.5f * w;
			float y = - 0.5f * h;
			guiTexture.pixelInset = new Rect(x, y, w, h);
			txt.guiText.fontSize = GrUtil.font40;
		}
		
		public void SetNumber(int stageNumber, int highScore) {
			this.stageNumber = stageNumber;
			this.highScore = highScore;
			
			// Stages that GrUser does not report as open show no score.
			if(!GrUser.CheckOpenStage(stageNumber)) {
				txt.guiText.text = "no score - locked stage ?";
			} else {
				txt.guiText.text = "Stage "+ stageNumber + System.Environment.NewLine + "Score " + highScore;
			}
		}
		
		/// <summary>
		/// Reached through SendMessage, because it is private.
		/// </summary>
		private void SetRankingData(Ranking.Ranking r) {
			rankingData = r;
		}
		
		protected override void DoTouch() {
			if (rankingData != null) {
				// The tile's own high score overwrites myScore, so Base shows it as "high score".
				rankingData.myScore = highScore;
				menuBase.SendMessage("SetRankingData", rankingData);
			}
		}
	}
}
