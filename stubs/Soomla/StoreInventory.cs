// Billing stand-in (Soomla.Store): balances kept in memory only. The store answers unpaid: a
// purchase is started and then cancelled, so an item is owned only after a test's own GiveItem.
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store {
	public static class StoreInventory {
		private static Dictionary<string, int> balances = new Dictionary<string, int>();

		/// <summary>
		/// Fires OnMarketPurchaseStarted, then OnMarketPurchaseCancelled. Throws
		/// VirtualItemNotFoundException for an id not in the catalogue.
		/// </summary>
		public static void BuyItem(string itemId) {
			PurchasableVirtualItem item = StoreInfo.GetItemByItemId(itemId);
			Debug.Log("Store: purchase of " + itemId + " started");
			StoreEvents.OnMarketPurchaseStarted(item);
			Debug.Log("Store: purchase of " + itemId + " cancelled (unpaid)");
			StoreEvents.OnMarketPurchaseCancelled(item);
		}

		public static bool NonConsumableItemExists(string itemId) {
			return GetItemBalance(itemId) > 0;
		}

		public static int GetItemBalance(string itemId) {
			int balance;
			if (balances.TryGetValue(itemId, out balance)) {
				return balance;
			}
			return 0;
		}

		public static void GiveItem(string itemId, int amount) {
			balances[itemId] = GetItemBalance(itemId) + amount;
		}

		public static void TakeItem(string itemId, int amount) {
			int balance = GetItemBalance(itemId) - amount;
			balances[itemId] = balance < 0 ? 0 : balance;
		}
	}
}
