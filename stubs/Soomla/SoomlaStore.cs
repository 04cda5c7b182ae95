// Billing stand-in (Soomla.Store): starts the store from the game's assets. Nothing is restored
// and no market refresh comes.
using UnityEngine;

namespace Soomla.Store {
	public static class SoomlaStore {
		/// <summary>
		/// Keeps the assets for StoreInfo, then fires OnSoomlaStoreInitialized.
		/// </summary>
		public static void Initialize(IStoreAssets storeAssets) {
			StoreInfo.SetAssets(storeAssets);
			Debug.Log("Store: initialized");
			StoreEvents.OnSoomlaStoreInitialized();
		}

		public static void StopIabServiceInBg() {
		}

		/// <summary>
		/// Fires OnRestoreTransactionsStarted only; no finish follows.
		/// </summary>
		public static void RestoreTransactions() {
			Debug.Log("Store: restore started");
			StoreEvents.OnRestoreTransactionsStarted();
		}

		public static bool TransactionsAlreadyRestored() {
			return false;
		}
	}
}
