/*
 * A shop item tile. Start lays out the tile, a left-aligned thumbnail and the text from screen
 * fractions. A tap asks MenuShop to buy the stored item_id unless it is already bought.
 */
using UnityEngine;

namespace Menu
{
	public partial class ButtonShop : ButtonScroll {
		protected Transform txt;
		protected Transform menuBase;
		protected Transform thumbnail;
		protected Transform menuShop;
		private bool bought;
		private string item_id;
		
		private void Awake() {
			menuBase = transform.Find("/MenuBase");
			menuShop = transform.Find("/MenuShop");
			txt = transform.FindChild("Text");
			thumbnail = transform.FindChild("Thumbnail");
			GrUtil.Init();
			GrUser.Init();
		}
		
		// Use this for initialization
		void Start () {
			float w = Screen.width * 0.32f;
			float h = Screen.height * 0.3f;
			// The tile is pushed left of centre by 0.55w rather than 0.5w. For example, at
			// 1280×720 w = 409.6 and x = -225.28.
			float x = - 0.55f * w;
			float y = - 0.5f * h;
			guiTexture.pixelInset = new Rect(x, y, w, h); ;
			txt.guiText.fontSize = GrUtil.font40;

			float p = Screen.width * 0.08f;
			txt.guiText.pixelOffset = new Vector2(p*-0.55f, 0);
			
			// The thumbnail is a square p = 8% of the screen width, inset 0.4p from the tile's
			// left edge. At 1280 wide, p = 102.4 and the inset x is -184.32.
			Rect pixelInset = new Rect(x + 0.4f * p, - 0.5f * p, p, p);
			thumbnail.guiTexture.pixelInset = pixelInset;
		}
		
		private void UpdateButton() {
			// Applies SetDetail again for the current item_id.
			SetDetail(item_id);
		}
		
		protected override void DoTouch() {
			if(!bought) {
				menuShop.SendMessage("BuyItem", item_id);
			}
		}
	}
}
