// The splash scene: the store, its events and the ads.
using System;
using Payment;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the splash scene, the store's purchase and message events, and the interstitial counter,
/// then checks the log text, the UI labels and the loaded level. Each test starts from Game.Fresh
/// or Game.Menu, and Host.Wait advances time. Items given for a test are taken back in a finally
/// block so later tests start with the same inventory.
/// </summary>
public class SplashTests {
	[Fact]
	public void SplashStartsTheStoreThenLoadsTheMenu() {
		Game.Fresh();
		Host.LoadLevel("splash");
		// The 4.9 and 0.2 second waits bracket the moment, about five seconds in, when ads are
		// first touched; the store is already initialized before it.
		Host.Wait(4.9f);
		Assert.Contains("Store: initialized", Game.Log());
		Assert.DoesNotContain("Ads:", Game.Log());
		Host.Wait(0.2f);
		Assert.Contains("Ads: banner hidden", Game.Log());
		// After 4.9 + 0.2 + 9.8 = 14.9 seconds the splash is still loaded, and at 15.1 the menu
		// is, so the switch falls between them.
		Host.Wait(9.8f);
		Assert.Equal("splash", Application.loadedLevelName);
		Host.Wait(0.2f);
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void BoughtStarsAreAddedAndReported() {
		Game.Menu();
		// Two units of the 30-star item become 60 stars, and the balance drops to zero, so the
		// whole balance is converted and consumed.
		StoreInventory.GiveItem(PaymentAssets.ID_STAR_30, 2);
		StoreEvents.OnMarketPurchase(PaymentAssets.ITEM_STAR_30, "token", "payload");
		Assert.Equal(60, GrUser.GetStar());
		Assert.Equal(0, StoreInventory.GetItemBalance(PaymentAssets.ID_STAR_30));
		Assert.Contains("added 60 stars." + Environment.NewLine + "Star x 60", Game.Text("/MenuBase/LeftText"));
		Assert.Contains("POST /purchased/star user_id=" + GrUser.GetOriginIdForPublic() + " item_id=" + PaymentAssets.ID_STAR_30 + " before=0 after=60", Game.Log());
	}

	[Fact]
	public void NoAdsBoughtHidesTheAds() {
		Game.Menu();
		StoreInventory.GiveItem(PaymentAssets.ID_NO_ADS, 1);
		try {
			// Only log text written after this mark is checked, so ad lines from earlier scenes
			// can't satisfy or break the asserts.
			int before = Game.Log().Length;
			StoreEvents.OnMarketPurchase(PaymentAssets.ITEM_NO_ADS, "token", "payload");
			Assert.Contains("Ads: banner hidden", Game.Log().Substring(before));
			Assert.Contains("POST /purchased/item", Game.Log());
			// Going to the stage menu and back must not bring the banner back.
			Game.Tap("/MenuMain/ButtonStage");
			Host.Wait(2);
			Game.Tap("/MenuStage/ButtonPrevious");
			Host.Wait(2);
			Assert.DoesNotContain("Ads: banner shown", Game.Log().Substring(before));
		}
		finally {
			StoreInventory.TakeItem(PaymentAssets.ID_NO_ADS, 1);
		}
	}

	[Fact]
	public void StoreMessagesReachTheShop() {
		Game.Menu();
		StoreEvents.OnMarketPurchaseCancelled(PaymentAssets.ITEM_STAR_5);
		Assert.Contains("Cancelled", Game.Text("/MenuBase/LeftText"));
		StoreEvents.OnUnexpectedErrorInStore("no connection");
		Assert.Contains("ERROR", Game.Text("/MenuBase/LeftText"));
		StoreEvents.OnMarketRefund(PaymentAssets.ITEM_NO_ADS);
		Assert.Contains("onMarketRefund", Game.Text("/MenuBase/LeftText"));
		StoreEvents.OnRestoreTransactionsFinished(false);
		Assert.Contains("Restore failed. please retry later", Game.Text("/MenuBase/LeftText"));
		StoreEvents.OnRestoreTransactionsFinished(true);
		Assert.Contains("market data refreshed", Game.Text("/MenuBase/LeftText"));
	}

	[Fact]
	public void InterstitialOnEveryEighthResultOnceStageThreeIsOpen() {
		Game.Fresh();
		// The test expects that winning stage 2-4 opens stage three, which enables interstitials.
		GrUser.StartStage(2, 4);
		GrUser.Win();
		Game.Splash();
		Game.Stage();
		// Eight losses reach the eighth count without showing an ad; the following clear then
		// shows it.
		for (int i = 0; i < 8; i++) {
			Game.Send("/Player", "ShowEndMessage");
		}
		Assert.DoesNotContain("Ads: interstitial shown", Game.Log());
		Game.Send("/Player", "ShowClearMessage");
		Assert.Contains("Ads: interstitial shown", Game.Log());
	}

	[Fact]
	public void NoInterstitialBeforeStageThree() {
		Game.Menu();
		Game.Stage();
		// Sixteen clears would pass the count twice, so no ad here means the stage gate blocks
		// them.
		for (int i = 0; i < 16; i++) {
			Game.Send("/Player", "ShowClearMessage");
		}
		Assert.DoesNotContain("Ads: interstitial shown", Game.Log());
	}

	[Fact]
	public void EighthCountIsKeptForAWin() {
		Game.Fresh();
		for (int i = 1; i < 8; i++) {
			Assert.False(PaymentBase.CheckInterstitialCount(true));
		}
		// Call eight is a loss and returns false. Call nine, a win, returns true, and call ten is
		// false again because the count restarts.
		Assert.False(PaymentBase.CheckInterstitialCount(false));
		Assert.True(PaymentBase.CheckInterstitialCount(true));
		Assert.False(PaymentBase.CheckInterstitialCount(true));
	}
}
