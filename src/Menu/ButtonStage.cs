/*
 * A stage-select tile. Once SetNumber has run, a tap on an open stage starts it at sub stage 1 and
 * loads "trans". A tap on a locked stage swaps the lock icon, plays the locked sound and swaps the
 * icon back after 0.5 s.
 */
using UnityEngine;

namespace Menu
{
	public class ButtonStage : ButtonScroll {
		public int stageNumber;
		private Transform txt;
		private Transform menuBase;
		private Transform locked;
		private bool open;
		public Texture lock1;
		public Texture lock2;
		
		private void Awake() {
			menuBase = transform.Find("/MenuBase");
			txt = transform.FindChild("Text");
			locked = transform.FindChild("Locked");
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

			// The lock icon is a square 5% of the screen width, e.g. 64 px at 1280 wide, centred
			// on the tile.
			float p = Screen.width * 0.2f * 0.25f;
			locked.guiTexture.pixelInset = new Rect(- 0.5f * p, - 0.5f * p, p, p);
		}
		
		public void SetNumber(int stageNumber) {
			this.stageNumber = stageNumber;
			
			if(!GrUser.CheckOpenStage(stageNumber)) {
				txt.guiText.text = "Locked Stage";
				
				// A locked tile is dimmed to grey at half alpha and keeps its lock icon visible.
				guiTexture.color = new Color(0.3f, 0.3f, 0.3f, 0.5f);
			} else {
				open = true;
				
				locked.guiTexture.enabled = false;
				
				txt.guiText.text = "Stage "+ stageNumber;
			}
		}
		
		private void ResetLock() {
			locked.guiTexture.texture = lock1;
			// Clearing the flag lets the next tap play the locked feedback again.
			lockedSide = false;
		}
		
		bool lockedSide;
		protected override void DoTouch() {
			Debug.Log("DoTouch : stage");
			if(open) {
				GrUser.StartStage( stageNumber, 1);
				Application.LoadLevel("trans");
			} else if (!lockedSide) {
				// This flag ignores taps on a locked tile until ResetLock runs, 0.5 s later.
				lockedSide = true;
				
				locked.guiTexture.texture = lock2;
				
				menuBase.SendMessage("SoundLocked", 0.5f);
				
				Invoke("ResetLock", 0.5f);
			}
		}
	}
}
