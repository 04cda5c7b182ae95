/*
 * One ranking row. SetRanking writes the rank and score as fixed-width columns, with the username
 * on a second line, and colours the row red when the uid matches GrUser's public id.
 */
using UnityEngine;

namespace Menu
{
	public class ButtonRecordRanking : MonoBehaviour {
		private Transform txt;
		private Transform menuBase;
		
		private void Awake() {
			menuBase = transform.Find("/MenuBase");
			txt = transform.FindChild("Text");
			GrUtil.Init();
		}
		
		// Use this for initialization
		void Start () {
			float w = Screen.width * 0.3f;
			float h = Screen.height * 0.16f;
			float x = - 0.5f * w;
			float y = - 0.5f * h;
			guiTexture.pixelInset = new Rect(x, y, w, h);
			txt.guiText.fontSize = GrUtil.font40;
		}
		
		public void SetRanking(int rank, int score, string username, string uid) {
			if (GrUser.GetOriginIdForPublic() == uid) {
				// The rank is padded to 2 characters and the score to 16, e.g. rank 3 becomes "
				// 3", so rows line up.
				txt.guiText.text = "<color=#ff6666ff>" + rank.ToString().PadLeft(2, ' ') + 
										" " + 
										score.ToString().PadLeft(16, ' ') +
										System.Environment.NewLine +
										username +
										"</color>";
			} else {
				txt.guiText.text = rank.ToString().PadLeft(2, ' ') + 
										" " + 
										score.ToString().PadLeft(16, ' ') +
										System.Environment.NewLine +
										username;
			}
		}
	}
}
