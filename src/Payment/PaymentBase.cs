/*
 * Runs startup, ads and the store lifecycle from one persistent Unity object: Awake keeps a single
 * instance across scene loads, and Start creates the PaymentHandler and initializes SoomlaStore
 * with PaymentAssets. Store events come back from PaymentHandler as SendMessage calls to
 * CheckVirtualItems, EventCalled, FinishRestore and PurchasedNoAds, which is how those private
 * methods get called. On the splash scene, Update advances a small state machine once market items
 * refresh or five seconds after the item check began, then sets up Google Mobile Ads banner and
 * interstitial and loads the menu ten seconds later. Showing any ad depends on the ads flag and on
 * the no-ads purchase.
 */
using UnityEngine;
using System;
using Soomla.Store;
using GoogleMobileAds.Api;

namespace Payment {
	public class PaymentBase : MonoBehaviour {

		/// <summary>
		/// Holds the PaymentHandler, whose constructor subscribes to the StoreEvents.
		/// </summary>
		private static PaymentHandler handler;
		private static string[] itemIds;
		/// <summary>
		/// Realtime when CheckVirtualItems ran; 0 means it has not run yet, which keeps Update from
		/// starting the five-second splash timeout.
		/// </summary>
		private float startCheckVirtualItems = 0;

		private bool yetRestore = true;
		private bool finishRestore = false;

		/// <summary>
		/// SPLASH waits for market data, LOADMENU asks the next Update to start ads and schedule
		/// the menu, and SPLASHED means that has been done.
		/// </summary>
		enum SPLASH_STAT {
			SPLASH = 0,
			LOADMENU,
			SPLASHED
		};

		SPLASH_STAT splash = SPLASH_STAT.SPLASH;

		private bool ads = true;
		private BannerView bannerView;
		private InterstitialAd interstitial;

		/// <summary>
		/// Static so the count survives scene loads and can be used by the static
		/// CheckInterstitialCount.
		/// </summary>
		private static int interstitialCount = 0;
		/// <summary>
		/// Set by ShowInterstitial so HandleInterstitialClosed knows whether closing the ad should
		/// quit the app.
		/// </summary>
		private bool quitApplication = false;

		private static PaymentBase instance = null;
		/// <summary>
		/// The first instance survives scene loads; any later one destroys this component.
		/// </summary>
		private void Awake(){
			if (instance == null) {
				instance = this;
				DontDestroyOnLoad (this.gameObject);
			}
			else {
				Destroy (this);
			}
			GrSerializer.Init();
			GrUtil.Init();
			GrUser.Init();
		}

		/// <summary>
		/// Called by PaymentHandler once SoomlaStore is initialized; it stamps the start time for
		/// the splash timeout, then looks up each product id in StoreInfo, ignoring lookup
		/// exceptions so one failing id does not stop the rest.
		/// </summary>
		private void CheckVirtualItems() {
			startCheckVirtualItems = Time.realtimeSinceStartup;
			itemIds = PaymentAssets.GetIds();
			for (int c = 0; c < itemIds.Length; c++) {
				try {
					StoreInfo.GetPurchasableItemWithProductId(itemIds[c]);
				}
				catch (Exception e) {
				}
			}
		}
		private void RestoreTransactions() {
			yetRestore = false;
			SoomlaStore.RestoreTransactions ();
		}
		/// <summary>
		/// Reports the restore result to the shop panel, but only if a /MenuShop object exists in
		/// the current scene.
		/// </summary>
		private void FinishRestore(bool success) {
			Transform t = transform.Find ("/MenuShop");
			if (t) {
				if (success) {
					t.SendMessage ("UpdateShop", "market data refreshed");
				}
				else {
					t.SendMessage ("UpdateShop", "<color=#ff4444ff>Restore failed. please retry later</color>");
				}
			}
		}

		// Use this for initialization
		void Start () {
			// The handler subscribes to StoreEvents before Initialize is called, so the store's
			// initialized event reaches it.
			handler = new PaymentHandler ();
			SoomlaStore.Initialize (new PaymentAssets ());
		}
		
		private void LoadMenu() {
			Application.LoadLevel("menu");
		}

		private void UpdateShop(string msg) {
			if (Application.loadedLevelName == "menu") {
				Transform t = transform.Find ("/MenuShop");
				if (t) {
					t.SendMessage ("UpdateShop", msg);
				}
			}
		}

		/// <summary>
		/// Only onMarketItemsRefreshFinished is handled: on the splash scene it moves SPLASH to
		/// LOADMENU, on the menu scene it refreshes the shop text, and other names are ignored.
		/// </summary>
		private void EventCalled(string eventName) {
			switch (eventName) {
			case "onMarketItemsRefreshFinished":
				if (Application.loadedLevelName == "splash" && splash == SPLASH_STAT.SPLASH) {
					splash = SPLASH_STAT.LOADMENU;
				}
				else if (Application.loadedLevelName == "menu") {
					Transform t = transform.Find ("/MenuShop");
					if (t) {
						t.SendMessage ("UpdateShop", "market data refreshed");
					}
				}
				break;
			}
		}

		// Update is called once per frame
		void Update () {
			if (Application.loadedLevelName == "splash") {
				// Timeout path: if market data has not refreshed within 5 seconds of
				// CheckVirtualItems, go on anyway; e.g. a check at 2.0 s realtime gives LOADMENU
				// on the first frame after 7.0 s.
				if (splash == SPLASH_STAT.SPLASH && startCheckVirtualItems != 0 && (Time.realtimeSinceStartup - startCheckVirtualItems > 5f)) {
					splash = SPLASH_STAT.LOADMENU;
				}
				// Runs once, because the state moves to SPLASHED before ads are created and the
				// menu load is scheduled 10 seconds out.
				if (splash == SPLASH_STAT.LOADMENU) {
					splash = SPLASH_STAT.SPLASHED;
					InitAds ();
					Invoke ("LoadMenu", 10f);
				}
			}
		}

		/// <summary>
		/// Owning the no-ads item turns ads off; if the inventory query throws, the result is also
		/// true, so ads stay off.
		/// </summary>
		public bool NoAds() {
			try {
				return StoreInventory.NonConsumableItemExists(PaymentAssets.ID_NO_ADS);
			}
			catch (Exception e) {
				return true;
			}
		}

		public void ShowAds() {
			if (ads && !NoAds() && bannerView != null) {
				bannerView.Show();
			}
		}

		public void HideAds() {
			if (bannerView != null) {
				bannerView.Hide();
			}
		}

		public void HideInterstitial() {
			if (interstitial != null) {
				interstitial.Destroy();
				interstitial = null;
			}
		}

		private void PurchasedNoAds() {
			ads = false;
			HideAds();
			HideInterstitial();
		}

		/// <summary>
		/// When no-ads is owned, no ad objects are created and the ads flag is cleared.
		/// </summary>
		private void InitAds() {
			if (!NoAds()) {
				SetBanner();
				SetInterstitial();
			}
			else {
				PurchasedNoAds();
			}
		}

		private void SetBanner() {
			string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

			bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

			// The banner loads hidden and appears only when ShowAds is called.
			bannerView.LoadAd(createAdRequest());
			bannerView.Hide();
		}

		/// <summary>
		/// Creates a fresh interstitial, wires its events and starts loading;
		/// HandleInterstitialClosed calls this again so each shown ad is replaced.
		/// </summary>
		private void SetInterstitial() {
			string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
			
			interstitial = new InterstitialAd (adUnitId);
			
			interstitial.AdLoaded += HandleInterstitialLoaded;
			interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
			interstitial.AdOpened += HandleInterstitialOpened;
			interstitial.AdClosing += HandleInterstitialClosing;
			interstitial.AdClosed += HandleInterstitialClosed;
			interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
			
			LoadInterstitial();
		}

		private void LoadInterstitial() {
			if (ads && interstitial != null && !NoAds()) {
				interstitial.LoadAd(createAdRequest());
			}
		}

		private AdRequest createAdRequest() {
			return new AdRequest.Builder ()
				.AddTestDevice (AdRequest.TestDeviceSimulator)
					.AddTestDevice ("YOUR_TEST_DEVICE_ID_1")
					.AddTestDevice ("YOUR_TEST_DEVICE_ID_2")
					.Build ();
		}

		/// <summary>
		/// Counts calls and reports every eighth one; with check false the eighth call is rolled
		/// back. E.g. from count 7, a call with false leaves 7 and returns false, and a following
		/// call with true reaches 8 and returns true.
		/// </summary>
		public static bool CheckInterstitialCount(bool check) {
			interstitialCount++;
			if (interstitialCount % 8 == 0) {
				if (check) return true;
				else interstitialCount = interstitialCount - 1;
			}
			return false;
		}
		/// <summary>
		/// Shows the interstitial only when ads are allowed and one has loaded, hiding the banner
		/// first; otherwise a quit request quits at once instead of waiting for the ad to close.
		/// </summary>
		private void ShowInterstitial(bool quit) {
			quitApplication = quit;
			if (ads && !NoAds() && interstitial != null && interstitial.IsLoaded()) {
				HideAds();
				interstitial.Show();
			}
			else if (quit) {
				Application.Quit ();
			}
		}

		public void HandleInterstitialLoaded(object sender, System.EventArgs args)
		{
		}
		
		public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
		}
		
		public void HandleInterstitialOpened(object sender, System.EventArgs args)
		{
		}
		
		void HandleInterstitialClosing(object sender, System.EventArgs args)
		{
		}
		
		/// <summary>
		/// After an ad shown on quit, closing it quits the app; otherwise the used ad is destroyed
		/// and replaced with a new one.
		/// </summary>
		public void HandleInterstitialClosed(object sender, System.EventArgs args)
		{
			if (quitApplication) {
				Application.Quit ();
			}
			else {
				interstitial.Destroy();
				SetInterstitial ();
				LoadInterstitial();
			}
		}
		
		public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
		{
		}
	}
}
