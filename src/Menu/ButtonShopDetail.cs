/*
 * Shows an item's title and description on two lines in a shop row, and marks the row bought only
 * for a non consumable item that the inventory holds.
 */
using UnityEngine;
using Soomla.Store;

namespace Menu
{
	public partial class ButtonShop {
		public void SetDetail(string item_id) {
			this.item_id = item_id;
			string[] detail = Payment.PaymentAssets.GetTitleAndDescriptionById(item_id);
			txt.guiText.text = detail[0] + System.Environment.NewLine + detail[1];
			// only a non consumable item stays bought
			bought = false;
			foreach (NonConsumableItem item in new Payment.PaymentAssets().GetNonConsumableItems()) {
				if (item.ItemId == item_id) {
					bought = StoreInventory.NonConsumableItemExists(item_id);
				}
			}
		}
	}
}
