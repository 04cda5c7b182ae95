/*
 * Forwards Soomla store events to the persistent /PaymentBase object: the constructor subscribes
 * its handlers to StoreEvents and caches that object's transform, and the handlers pass results on
 * with SendMessage, mostly as UpdateShop text for the shop panel. Star-pack purchases are consumed
 * at once and turned into the user's star count through GrUser, while other purchases are reported
 * through GrUser.SendPurchased. Because the transform is looked up once in the constructor, a
 * /PaymentBase object must exist when PaymentBase.Start creates the handler.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Soomla.Store;

namespace Payment {
	public class PaymentHandler {

		private Transform paymentBase;

		public PaymentHandler () {
			StoreEvents.OnMarketPurchase += onMarketPurchase;
			StoreEvents.OnMarketRefund += onMarketRefund;
			
			StoreEvents.OnItemPurchased += onItemPurchased;
			StoreEvents.OnGoodEquipped += onGoodEquipped;
			StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
			StoreEvents.OnGoodUpgrade += onGoodUpgrade;
			
			StoreEvents.OnBillingSupported += onBillingSupported;
			StoreEvents.OnBillingNotSupported += onBillingNotSupported;
			StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
			StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
			StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
			StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
			StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
			StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
			
			StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
			StoreEvents.OnMarketItemsRefreshFinished += onMarketItemsRefreshFinished;
			StoreEvents.OnIabServiceStarted += onIabServiceStarted;
			StoreEvents.OnIabServiceStopped += onIabServiceStopped;

			GrUser.Init();
			paymentBase = GameObject.Find ("/PaymentBase").transform;
		}

		/// <summary>
		/// Skips sending when no transform was cached; PaymentBase.UpdateShop passes the text on
		/// only while the menu scene is loaded.
		/// </summary>
		protected void SendShopMessage(string msg) {
			if (paymentBase != null) {
				paymentBase.SendMessage ("UpdateShop", msg);
			}
		}

		public void onMarketItemsRefreshFinished(List<MarketItem> items) {
			paymentBase.SendMessage ("EventCalled", "onMarketItemsRefreshFinished");
		}

		/// <summary>
		/// Builds a colored rich-text message, turns ads off for the no-ads item, and for star
		/// items converts the whole inventory balance into stars.
		/// </summary>
		public void onMarketPurchase(PurchasableVirtualItem pvi, string purchaseToken, string payload) {
			string dialogMessage = "<color=#44dd44ff>" + pvi.Name + GrUtil.SelectMessage(new string[]{"Purchased ","購入しました"}) + Environment.NewLine;
			if (pvi.ItemId == PaymentAssets.ID_NO_ADS) {
				paymentBase.SendMessage("PurchasedNoAds");
			}
		if (pvi.ItemId == PaymentAssets.ID_TEST_PURCHASED || pvi.ItemId == PaymentAssets.ID_STAR_5 || pvi.ItemId == PaymentAssets.ID_STAR_30) {
				int before = GrUser.GetStar();
				// consume
				int amount = StoreInventory.GetItemBalance(pvi.ItemId);
				StoreInventory.TakeItem(pvi.ItemId, amount);
				// ID_STAR_5 and ID_TEST_PURCHASED both count as 5 stars per unit; only ID_STAR_30
				// gives 30.
				int star = 5;
				if (pvi.ItemId == PaymentAssets.ID_STAR_30) {
					star = 30;
				}
				int total = GrUser.PurchasedStar(amount*star);
				dialogMessage += GrUtil.SelectMessage(new string[]{"added " + amount*star + " stars.", "スター" + amount*star + "個追加されました"}) + Environment.NewLine;
				dialogMessage = dialogMessage + "Star x " + total + Environment.NewLine;
				int after = GrUser.GetStar();
				// Reports the star counts from before and after the credit, together with the item
				// id.
				GrUser.SendPurchasedStar(pvi.ItemId, before, after);
			}
			else {
				// No-ads and weapons are only reported here; their ownership stays in the store
				// inventory that PaymentBase.NoAds reads.
				GrUser.SendPurchased(pvi.ItemId);
			}
			dialogMessage = dialogMessage + "</color>";
			SendShopMessage(dialogMessage);
		}

		/// <summary>
		/// Sends the event name itself as shop text; no stars or items are taken back.
		/// </summary>
		public void onMarketRefund(PurchasableVirtualItem pvi) {
			SendShopMessage("onMarketRefund");
		}

		public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {
		}

		public void onGoodEquipped(EquippableVG good) {
		}

		public void onGoodUnequipped(EquippableVG good) {
		}

		public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade) {
		}

		public void onBillingSupported() {
		}

		public void onBillingNotSupported() {
		}

		public void onMarketPurchaseStarted(PurchasableVirtualItem pvi) {
		}

		public void onItemPurchaseStarted(PurchasableVirtualItem pvi) {
		}

		public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
			SendShopMessage("<color=#6666ffff>" + GrUtil.SelectMessage(new string[]{"Cancelled","キャンセルしました"}) + "</color>");
		}

		/// <summary>
		/// The store's message is not shown; the user gets a fixed hint about the store connection
		/// and in-app purchase settings.
		/// </summary>
		public void onUnexpectedErrorInStore(string message) {
			SendShopMessage("<color=#ff6666ff>ERROR" + Environment.NewLine + GrUtil.SelectMessage(new string[]{"Please check connection to store" + Environment.NewLine + "and permission about in-app-purchase.","ストアへの接続、または" + Environment.NewLine + "アプリ内課金の設定を確認してください"}) + "</color>");
		}

		public void onRestoreTransactionsStarted() {
		}

		/// <summary>
		/// PaymentBase.FinishRestore chooses the success or failure text from this flag.
		/// </summary>
		public void onRestoreTransactionsFinished(bool success) {
			paymentBase.SendMessage ("FinishRestore", success);
		}

		/// <summary>
		/// Starts the product id check, which in turn starts the splash timeout in
		/// PaymentBase.Update.
		/// </summary>
		public void onSoomlaStoreInitialized() {
			paymentBase.SendMessage ("CheckVirtualItems");
		}

		public void onIabServiceStarted() {
		}

		public void onIabServiceStopped() {
		}
	}

}
