// What the menu scene does, then the rules it rests on.
using System;
using Menu;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the menu scene through Game's helpers and checks its texts, log lines, camera mask and
/// saved data. Each test starts from Game.Fresh or Game.Menu. A test that seeds saved data calls
/// GrUser before Game.Splash, so the menu reads that data when it loads. Mask checks keep bits 12
/// to 18 (0x7f &lt;&lt; 12) and expect exactly one of them set, the layer in view. Host.Wait
/// advances game time so that slides and timeouts finish.
/// </summary>
public class MenuTests {
	[Fact]
	public void MainMenuOpens() {
		Game.Menu();
		Vector3 hero = Game.Find("/Player").transform.position;
		// The hero stands 18 units from the vertical axis: x² + z² = 324, checked to two decimals.
		Assert.Equal(324f, hero.x * hero.x + hero.z * hero.z, 2);
		Assert.Contains("Let's get a Key for opening a new stage !", Game.Text("/MenuBase/LeftText"));
		Assert.Equal(" Play <size=40>Stage 1-1</size>", Game.Text("/MenuMain/ButtonPlay/Text"));
		Assert.Equal(0.75f, Game.Find("/MenuMain").transform.position.x);
		Assert.Contains("Ads: banner shown", Game.Log());
	}

	[Theory]
	[InlineData(1, 2, true, "1-3", "Last Result : Win stage 1-2")]
	[InlineData(1, 4, true, "2-1", "Last Result : Win stage 1-4")]
	[InlineData(20, 4, true, "20-4", "Last Result : Win stage 20-4")]
	[InlineData(3, 3, false, "3-1", "Last Result : Lose stage 3-3")]
	public void NextPlayFollowsTheLastResult(int main, int sub, bool win, string next, string result) {
		Game.Fresh();
		GrUser.StartStage(main, sub);
		GrUser.AddPoint(120);
		if (win) {
			GrUser.Win();
		} else {
			GrUser.Lose();
		}
		Game.Splash();
		Assert.Contains("Stage " + next + "<", Game.Text("/MenuMain/ButtonPlay/Text"));
		Assert.Contains(result + Environment.NewLine + "last stage : 120" + Environment.NewLine + "all : " + (win ? 120 : 0), Game.Text("/MenuBase/LeftText"));
	}

	[Fact]
	public void PlayStartsTheStage() {
		Game.Menu();
		Game.Tap("/MenuMain/ButtonPlay");
		Assert.Equal("trans", Application.loadedLevelName);
		Assert.Equal("1-1", GrUser.GetCurrentStageId());
	}

	[Fact]
	public void LayersSlideOutAndIn() {
		Game.Menu();
		// Split gives one more piece than there are slide sounds so far; only the difference is
		// compared.
		int slides = Game.Log().Split("Sound: slide").Length;
		Game.Tap("/MenuMain/ButtonStage");
		Host.Wait(2);
		Assert.Equal(0.75f, Game.Find("/MenuStage").transform.position.x);
		Assert.Equal(1 << 13, Game.Mask() & (0x7f << 12));
		// Two more slide sounds: the main layer out and the stage list in.
		Assert.Equal(slides + 2, Game.Log().Split("Sound: slide").Length);

		// the loading layer's back button, sized as a ButtonPrevious, calls back to the main layer
		Assert.Equal(0.1f * Screen.width, Game.Find("/Loading/ButtonBack").guiTexture.pixelInset.width);
		Game.Send("/MenuBase", "ShowLoading", "wait");
		Game.Tap("/Loading/ButtonBack");
		Host.Wait(2);
		// Back from the loading layer leaves bit 15 set, the same bit the stage list's back button
		// gives.
		Assert.Equal(1 << 15, Game.Mask() & (0x7f << 12));
	}

	[Fact]
	public void StageListOpensOrShakesItsLock() {
		Game.Fresh();
		GrUser.StartStage(1, 4);
		GrUser.Win();
		Game.Splash();
		Game.Tap("/MenuMain/ButtonStage");
		Host.Wait(2);
		// Twenty stage buttons; with 1-4 won, stage 2 is open and stage 3 is still locked.
		Assert.Equal(20, Game.Find("/MenuStage/Scroll").transform.childCount);
		Assert.Equal("Stage 2", Scenes.Find("/MenuStage/Scroll/ButtonStage(Clone)", 2).FindChild("Text").guiText.text);
		Transform locked = Scenes.Find("/MenuStage/Scroll/ButtonStage(Clone)", 3);
		Assert.Equal("Locked Stage", locked.FindChild("Text").guiText.text);
		Game.Tap("/MenuStage/Scroll/ButtonStage(Clone)", 3);
		// Tapping a locked button swaps its lock picture to lock2 and plays the plate sound
		// instead of loading a level.
		Assert.Same(locked.GetComponent<ButtonStage>().lock2, locked.FindChild("Locked").guiTexture.texture);
		Assert.Contains("Sound: putting_a_plate1", Game.Log());
		Game.Tap("/MenuStage/Scroll/ButtonStage(Clone)", 2);
		Assert.Equal("trans", Application.loadedLevelName);
		Assert.Equal("2-1", GrUser.GetCurrentStageId());
	}

	[Fact]
	public void ListsScrollBySwipeAndGoBack() {
		Game.Menu();
		Game.Tap("/MenuMain/ButtonStage");
		Host.Wait(2);
		Transform scroll = Game.Find("/MenuStage/Scroll").transform;
		float y = scroll.position.y;
		// A swipe from y 200 to y 400 in screen pixels, across one frame.
		Host.Touch(new Vector2(960, 200), TouchPhase.Began);
		Host.Frame();
		Host.Touch(new Vector2(960, 400), TouchPhase.Ended);
		Host.Wait(1);
		// 200 of 720 pixels up, plus the release's 0.25
		Assert.Equal(y + 200f / 720f + 0.25f, scroll.position.y, 1);
		Game.Tap("/MenuStage/ButtonPrevious");
		Host.Wait(2);
		Assert.Equal(1 << 15, Game.Mask() & (0x7f << 12));
	}

	[Fact]
	public void ScrollingStopsAtBothEnds() {
		Game.Menu();
		Game.Tap("/MenuMain/ButtonStage");
		Host.Wait(2);
		// Each hold lasts long enough to reach the end, so the list stops at -3 going up and at 1
		// going down.
		Game.Hold("/MenuStage/ScrollUp", 5);
		Assert.Equal(-3f, Game.Find("/MenuStage/Scroll").transform.position.y, 3);
		Game.Hold("/MenuStage/ScrollDown", 6);
		Assert.Equal(1f, Game.Find("/MenuStage/Scroll").transform.position.y, 3);
	}

	[Fact]
	public void RecordsShowHighScoresAndFetchTheRanking() {
		Game.Fresh();
		GrUser.StartStage(1, 2);
		GrUser.AddPoint(350);
		GrUser.Win();
		Game.Splash();
		Game.Tap("/MenuMain/ButtonRecord");
		Host.Wait(2);
		Assert.Equal("Stage 1" + Environment.NewLine + "Score 350", Game.Text("/MenuRecord/Scroll/ButtonRecord(Clone)/Text"));
		Assert.Equal("no score - locked stage ?", Scenes.Find("/MenuRecord/Scroll/ButtonRecord(Clone)", 2).FindChild("Text").guiText.text);
		// The ranking fetch saved its body to the cache, which counts as fresh for 60 s.
		Assert.True(new GrWwwRequest(null, "ranking/weekly.msgpack", null, null).checkCache(60));
		// rankingData is private, so it is read by reflection.
		Assert.NotNull(Game.Field(Game.Find("/MenuRecord/Scroll/ButtonRecord(Clone)").GetComponent<ButtonRecord>(), "rankingData"));
	}

	[Fact]
	public void RecordTapShowsThirtyRanks() {
		Game.Menu();
		Game.Tap("/MenuMain/ButtonRecord");
		Host.Wait(2);
		Game.Tap("/MenuRecord/Scroll/ButtonRecord(Clone)");
		Host.Wait(2);
		Assert.Equal(1 << 17, Game.Mask() & (0x7f << 12));
		Assert.Contains("Stage 1 Ranking" + Environment.NewLine + "high score              0", Game.Text("/MenuBase/LeftText"));
		Transform rows = Game.Find("/MenuRecordRanking/Scroll").transform;
		// Rows run from rank 30 down to rank 1, each rank padded to two columns and followed by a
		// space.
		for (int i = 0; i < 30; i++) {
			Assert.StartsWith((30 - i).ToString().PadLeft(2, ' ') + " ", rows.GetChild(i).FindChild("Text").guiText.text);
		}
		// the rows stand 0.18 apart, so scrolled to the end the top row, rank 1, is in view
		Game.Hold("/MenuRecordRanking/ScrollUp", 7);
		Assert.InRange(rows.GetChild(29).position.y, 0f, 1f);
	}

	[Fact]
	public void OwnRankingRowIsRed() {
		Game.Menu();
		// A ranking of 30 rows built by hand, where rank 3 carries this player's public id.
		Ranking.Ranking r = new Ranking.Ranking();
		r.stage = 4;
		for (int rank = 1; rank <= 30; rank++) {
			r.rank.Add(rank);
			r.score.Add(1000 - rank);
			r.userId.Add(rank == 3 ? GrUser.GetOriginIdForPublic() : "u" + rank);
			r.userName.Add("n" + rank);
		}
		Game.Send("/MenuBase", "SetRankingData", r);
		Transform rows = Game.Find("/MenuRecordRanking/Scroll").transform;
		// Row 27 holds rank 3 (30 - 27), the player's own, wrapped in a red color tag; row 28
		// holds rank 2 in plain text.
		Assert.Equal("<color=#ff6666ff> 3              997" + Environment.NewLine + "n3</color>", rows.GetChild(27).FindChild("Text").guiText.text);
		Assert.Equal(" 2              998" + Environment.NewLine + "n2", rows.GetChild(28).FindChild("Text").guiText.text);
	}

	[Fact]
	public void ShopPurchaseAndRestoreComeBackUnpaid() {
		Game.Menu();
		Game.Tap("/MenuMain/ButtonShop");
		Host.Wait(2);
		Assert.Equal("No Ads" + Environment.NewLine + "No display Ads", Game.Text("/MenuShop/Scroll/ButtonShop(Clone)/Text"));
		// Only the log after the last "banner shown" line is searched, so the banner must have
		// been hidden after it was last shown.
		Assert.Contains("Ads: banner hidden", Game.Log().Substring(Game.Log().LastIndexOf("Ads: banner shown")));
		Game.Tap("/MenuShop/Scroll/ButtonShop(Clone)");
		Assert.Contains("Store: purchase of " + Payment.PaymentAssets.ID_NO_ADS + " cancelled", Game.Log());
		Assert.Contains("Cancelled", Game.Text("/MenuBase/LeftText"));
		Host.Wait(2);
		// The cancelled purchase leaves the shop's layer, bit 18, in view.
		Assert.Equal(1 << 18, Game.Mask() & (0x7f << 12));

		Game.Send("/MenuShop", "Restore");
		// Restore shows the loading text and, after 15 s of waiting, reports a timeout.
		Assert.Equal("restore processing", Game.Text("/Loading/Text"));
		Host.Wait(16);
		Assert.Contains("Restore timeout 15sec.", Game.Text("/MenuBase/LeftText"));
	}

	[Fact]
	public void OwnedItemIsNotBoughtAgain() {
		Game.Fresh();
		// The item is given before the menu loads and taken back in finally, even when an assert
		// fails.
		StoreInventory.GiveItem(Payment.PaymentAssets.ID_NO_ADS, 1);
		try {
			Game.Splash();
			Game.Tap("/MenuMain/ButtonShop");
			Host.Wait(2);
			Game.Tap("/MenuShop/Scroll/ButtonShop(Clone)");
			Assert.DoesNotContain("Store: purchase", Game.Log());
		}
		finally {
			StoreInventory.TakeItem(Payment.PaymentAssets.ID_NO_ADS, 1);
		}
	}

	[Fact]
	public void LeavingTheShopBlocksBuying() {
		Game.Menu();
		Game.Tap("/MenuMain/ButtonShop");
		Host.Wait(2);
		Game.Tap("/MenuShop/ButtonPrevious");
		Host.Wait(2);
		// A purchase asked for after leaving the shop does not reach the store.
		Game.Send("/MenuShop", "BuyItem", Payment.PaymentAssets.ID_STAR_5);
		Assert.DoesNotContain("Store: purchase", Game.Log());
	}

	[Fact]
	public void SettingsEditNameAndSound() {
		Game.Menu();
		int mask = Game.Mask();
		Game.Tap("/MenuBase/ButtonSetting");
		Assert.Contains("Player Name", Host.gui);
		// Opening settings leaves the camera mask as it was.
		Assert.Equal(mask, Game.Mask());
		// The spaces typed are dropped from the saved name, and clicking ON turns the sound off
		// (0).
		Host.Type(" Ar cher\n");
		Host.Click("ON");
		Host.Frame();
		Assert.Equal(0, GrUser.SoundSwitch());
		Host.Click("Close");
		Host.Frame();
		Assert.Equal("Archer", GrUser.PlayerName);
		Host.Wait(2);
		int slides = Game.Log().Split("Sound: slide").Length;
		Game.Tap("/MenuMain/ButtonStage");
		Host.Wait(2);
		// With sound off, no further slide sound is logged.
		Assert.Equal(slides, Game.Log().Split("Sound: slide").Length);
	}

	[Theory]
	[InlineData("ab", "Archer")]
	[InlineData("abcdefghijklmnop", "abcdefghijkl")]
	public void NamesAreSavedFromThreeToTwelve(string typed, string saved) {
		Game.Fresh();
		GrUser.PlayerName = "Archer";
		GrUser.SavePlayer();
		Game.Splash();
		Game.Tap("/MenuBase/ButtonSetting");
		Host.Type(typed);
		Host.Frame();
		Game.Tap("/MenuBase/ButtonSetting");
		GrUser.Init();
		Assert.Equal(saved, GrUser.PlayerName);
	}

	[Fact]
	public void EscapeShowsTheInterstitialThenQuits() {
		Game.Menu();
		Host.KeyUp(KeyCode.Escape);
		Host.Frame();
		// The interstitial line comes directly before the quit line.
		Assert.Contains("Ads: interstitial shown" + Environment.NewLine + "Application.Quit", Game.Log());
	}

	[Fact]
	public void EscapeIsIgnoredInTheShop() {
		Game.Menu();
		Game.Tap("/MenuMain/ButtonShop");
		Host.Wait(2);
		Host.KeyUp(KeyCode.Escape);
		Host.Frame();
		// In the shop, Escape does not quit.
		Assert.False(Host.quit);
	}
}
