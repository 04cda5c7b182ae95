// Billing stand-in (Soomla.Store): looks items up in the IStoreAssets given to SoomlaStore.Initialize.
using System.Collections.Generic;

namespace Soomla.Store {
	public static class StoreInfo {
		private static IStoreAssets assets;

		internal static void SetAssets(IStoreAssets storeAssets) {
			assets = storeAssets;
		}

		public static List<VirtualGood> GetVirtualGoods() {
			List<VirtualGood> goods = new List<VirtualGood>();
			if (assets != null) {
				goods.AddRange(assets.GetGoods());
			}
			return goods;
		}

		/// <summary>
		/// Finds a good or non-consumable item by its market product id.
		/// </summary>
		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId) {
			foreach (PurchasableVirtualItem item in PurchasableItems()) {
				PurchaseWithMarket pwm = item.PurchaseType as PurchaseWithMarket;
				if (pwm != null && pwm.MarketItem != null && pwm.MarketItem.ProductId == productId) {
					return item;
				}
			}
			throw new VirtualItemNotFoundException("ProductId", productId);
		}

		internal static PurchasableVirtualItem GetItemByItemId(string itemId) {
			foreach (PurchasableVirtualItem item in PurchasableItems()) {
				if (item.ItemId == itemId) {
					return item;
				}
			}
			throw new VirtualItemNotFoundException("ItemId", itemId);
		}

		/// <summary>
		/// Only goods and non-consumables are searched, so a currency pack's item or product id
		/// throws here, while Soomla's StoreInfo also finds currency packs.
		/// </summary>
		private static List<PurchasableVirtualItem> PurchasableItems() {
			List<PurchasableVirtualItem> items = new List<PurchasableVirtualItem>();
			if (assets != null) {
				items.AddRange(assets.GetGoods());
				items.AddRange(assets.GetNonConsumableItems());
			}
			return items;
		}
	}
}
