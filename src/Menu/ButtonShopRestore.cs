/*
 * A shop tile whose tap always asks MenuShop to restore purchases, whatever the bought state.
 */
using UnityEngine;

namespace Menu
{
	public class ButtonShopRestore : ButtonShop {
		protected override void DoTouch() {
			menuShop.SendMessage("Restore");
		}
	}
}
