// The stage scene: what the stage's other objects send is sent as they would.
using System;
using Payment;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the stage scene by sending /Player the messages its other objects would send, or by firing
/// triggers between scene objects. It then checks the GUI labels, Time.timeScale, the results
/// GrUser records and the log. Host.Wait and Host.Frame advance time.
/// </summary>
public class StageTests {
	[Fact]
	public void StartShowsLabelsAndTapStartsTheClock() {
		Game.Menu();
		Game.Tap("/MenuMain/ButtonPlay");
		// One frame lets the labels draw before they are read.
		Host.Frame();
		Assert.Equal("Coin     0", Game.Text("/GUI/LabelCoin"));
		Assert.Equal("x   0", Game.Text("/GUI/LabelStar/LabelStarText"));
		Game.Send("/Player", "ShowStartMessage");
		Assert.Equal("Stage   1-1", Game.Text("/GUI/Stage"));
		Assert.Contains("Stage 1-1", Game.Text("/GUI/MessageText"));
		// Time stays stopped at the start message until the first TapButton.
		Assert.Equal(0, Time.timeScale);
		Game.Send("/Player", "TapButton", 0);
		Assert.Equal(1, Time.timeScale);
		Host.Wait(2);
		// The clock starts at 03:00, so two seconds leave 02:58.
		Assert.Equal("Time 02:58", Game.Text("/GUI/Time"));
	}

	[Fact]
	public void TimeOverRemovesClocksAndSendsThePerfectEnemy() {
		Game.Menu();
		Game.Stage();
		// 180.5 seconds passes the three-minute limit.
		Host.Wait(180.5f);
		Assert.Equal("Time Over", Game.Text("/GUI/Time"));
		Assert.Null(Game.Find("/i_clock(Clone)"));
		// The TimeOut message is sent even though nothing in the scene receives it.
		Assert.Contains("SendMessage TimeOut has no receiver!", Game.Log());
		Assert.Null(Game.Find("e_shinigami_perfect_ultimate(Clone)"));
		// The perfect enemy appears only some seconds after time over, not at once.
		Host.Wait(5);
		Assert.NotNull(Game.Find("e_shinigami_perfect_ultimate(Clone)"));
	}

	[Fact]
	public void GoalTurnsLeftoverSecondsIntoPoints() {
		Game.Menu();
		Game.Stage();
		Host.Wait(10.5f);
		Game.Send("/Player", "Goal");
		Host.Frame();
		// One frame after the goal the score shows 10, right-aligned in eight characters.
		Assert.Equal("Score " + "10".PadLeft(8), Game.Text("/GUI/Score"));
		Host.Wait(6);
		Assert.Equal("Time --:--", Game.Text("/GUI/Time"));
		Assert.Contains("You Win", Game.Text("/GUI/MessageText"));
		Assert.Equal(GrUser.RESULT_TYPE.WIN, GrUser.GetResult());
		// With the goal at 10.5 seconds, 169 whole seconds are left; at ten points each that is
		// 1690. The point total, the stage 1 record and the overall total all get it.
		Assert.Equal(1690, GrUser.Get<int>("r_point"));
		Assert.Equal(1690, GrUser.GetRecordScore(1));
		Assert.Equal(1690, GrUser.PointAll);
	}

	[Fact]
	public void LoseRecordsTheResultAndGoesBackToTheMenu() {
		Game.Menu();
		Game.Stage();
		Game.Send("/Player", "ShowEndMessage");
		Assert.Contains("You Lose", Game.Text("/GUI/MessageText"));
		Assert.Equal(GrUser.RESULT_TYPE.LOSE, GrUser.GetResult());
		Game.Send("/Player", "TapButton", 0);
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(1, 2, "ShowClearMessage", "1-3")]
	[InlineData(1, 4, "ShowClearMessage", "2-1")]
	[InlineData(20, 4, "ShowClearMessage", "20-4")]
	[InlineData(3, 3, "ShowEndMessage", "3-3")]
	public void NextOrRetrySetsTheStage(int main, int sub, string result, string next) {
		Game.Menu();
		Game.Stage();
		GrUser.StartStage(main, sub);
		Game.Send("/Player", result);
		// Button 1 loads the trans scene, while button 0 after a loss returns to the menu.
		Game.Send("/Player", "TapButton", 1);
		Assert.Equal("trans", Application.loadedLevelName);
		Assert.Equal(next, GrUser.GetCurrentStageId());
	}

	[Fact]
	public void HintsShowOnStageOneThreeSecondsApart() {
		Game.Menu();
		Game.Stage();
		GameObject box = Game.Find("/GUI/HintBox");
		Game.Send("/Player", "PushJump");
		Assert.True(box.guiTexture.enabled);
		// An attack while the jump hint is up does not replace it.
		Game.Send("/Player", "Attack", 1);
		Assert.StartsWith("Jump", Game.Text("/GUI/HintBox/HintText"));
		// Each hint hides after three seconds.
		Host.Wait(3.1f);
		Assert.False(box.guiTexture.enabled);
		Game.Send("/Player", "UseStar");
		Assert.StartsWith("Star", Game.Text("/GUI/HintBox/HintText"));
		Host.Wait(3.1f);
		// On stage 2-1 the same action shows no hint.
		GrUser.StartStage(2, 1);
		Game.Send("/Player", "PushJump");
		Assert.False(box.guiTexture.enabled);
	}

	[Fact]
	public void WeaponButtonCyclesOwnedWeapons() {
		Game.Menu();
		StoreInventory.GiveItem(PaymentAssets.ID_WEAPON_AX, 1);
		StoreInventory.GiveItem(PaymentAssets.ID_WEAPON_SPEAR, 1);
		try {
			Game.Stage();
			ButtonWeapon button = Game.Find("/GUI/ButtonWeapon").GetComponent<ButtonWeapon>();
			// Each tap moves to the next owned weapon, from sword to ax to spear and back to
			// sword. It updates the stored weapon, the player's weapon and the button texture.
			Game.Tap("/GUI/ButtonWeapon");
			Assert.Equal(WEAPON_TYPE.AX, GrUser.GetWeapon());
			Assert.Equal(WEAPON_TYPE.AX, Game.Find("/Player").GetComponent<Player.Move>().weaponType);
			Assert.Same(button.ax, button.guiTexture.texture);
			Assert.StartsWith("Change Weapon", Game.Text("/GUI/HintBox/HintText"));
			Game.Tap("/GUI/ButtonWeapon");
			Assert.Equal(WEAPON_TYPE.SPEAR, GrUser.GetWeapon());
			Game.Tap("/GUI/ButtonWeapon");
			Assert.Equal(WEAPON_TYPE.KEN, Game.Find("/Player").GetComponent<Player.Move>().weaponType);
		}
		finally {
			StoreInventory.TakeItem(PaymentAssets.ID_WEAPON_AX, 1);
			StoreInventory.TakeItem(PaymentAssets.ID_WEAPON_SPEAR, 1);
		}
	}

	[Fact]
	public void WeaponButtonIsDimmedWithTheSwordAlone() {
		Game.Menu();
		Game.Stage();
		Game.Tap("/GUI/ButtonWeapon");
		Assert.Equal(WEAPON_TYPE.KEN, GrUser.GetWeapon());
		// With only the sword owned the button stays on KEN and is drawn at alpha 0.1.
		Assert.Equal(0.1f, Game.Find("/GUI/ButtonWeapon").guiTexture.color.a);
	}

	[Fact]
	public void HeartHealsOnceSparklesAndGoes() {
		Game.Menu();
		Game.Stage();
		// Starting at two hearts, a second touch that healed again would light Heart4.
		Game.Find("/Player").GetComponent<Player.Move>().hearts = 2;
		GameObject heart = Game.Find("/Heart");
		// An enemy touching the heart does not use it up.
		Host.Trigger(heart, Game.Find("/Enemy"));
		Assert.True(heart.renderer.enabled);
		Host.Trigger(heart, Game.Find("/Player"));
		Host.Trigger(heart, Game.Find("/Player"));
		Assert.True(Game.Find("/GUI/Heart3").guiTexture.enabled);
		Assert.False(Game.Find("/GUI/Heart4").guiTexture.enabled);
		Assert.True(Game.Find("/Heart/hartParticle").GetComponent<ParticleSystem>().isPlaying);
		Assert.False(heart.renderer.enabled);
		Assert.False(((Behaviour)heart.GetComponent("Halo")).enabled);
		// The heart object is destroyed about five seconds after pickup.
		Host.Wait(5.1f);
		Assert.Null(Game.Find("/Heart"));
	}

	[Fact]
	public void OlderItemHealsAndClockAddsThirtySeconds() {
		Game.Menu();
		Game.Stage();
		Game.Find("/Player").GetComponent<Player.Move>().hearts = 3;
		GameObject item = Game.Find("/Item");
		Host.Trigger(item, Game.Find("/Player"));
		Assert.True(Game.Find("/GUI/Heart4").guiTexture.enabled);
		Assert.True(Game.Find("/Item/particle").GetComponent<ParticleSystem>().isPlaying);
		Assert.False(item.renderer.enabled);
		Host.Trigger(Game.Find("/i_clock(Clone)"), Game.Find("/Player"));
		Host.Wait(5.1f);
		Assert.Null(Game.Find("/Item"));
		Assert.Null(Game.Find("/i_clock(Clone)"));
		// 180 + 30 - 5.1 = 204.9 seconds, which is 03:24, so the clock item added thirty seconds.
		Assert.StartsWith("Time 03:2", Game.Text("/GUI/Time"));
	}

	[Fact]
	public void SwordHitsAnEnemyOnlyWhileAttackingWithIt() {
		Game.Menu();
		Game.Stage();
		GameObject ken = Game.Find("/Ken");
		// Before an attack the sword does not hit the enemy.
		Host.Trigger(ken, Game.Find("/Enemy"));
		Game.Send("/Player", "Attack", 1);
		// The player touching the sword is not a hit.
		Host.Trigger(ken, Game.Find("/Player"));
		Host.Trigger(ken, Game.Find("/Enemy"));
		Game.Find("/Player").GetComponent<Player.Move>().weaponType = WEAPON_TYPE.AX;
		Host.Trigger(ken, Game.Find("/Enemy"));
		// Split gives two parts, so exactly one hit was logged, from the KEN attack; the AX swing
		// added none.
		Assert.Equal(2, Game.Log().Split("SendMessage EnterSwordEnemy has no receiver!").Length);
		// After 0.6 seconds the attack is over, so the sword no longer hits.
		Host.Wait(0.6f);
		Game.Find("/Player").GetComponent<Player.Move>().weaponType = WEAPON_TYPE.KEN;
		Host.Trigger(ken, Game.Find("/Enemy"));
		Assert.Equal(2, Game.Log().Split("SendMessage EnterSwordEnemy has no receiver!").Length);
	}
}
