/*
 * Keeps the player's progress in PlayerPrefs: name, sound, weapon, stars, coins, the stage in play
 * and its points, results, records and opened stages. StartStage resets the stage's points,
 * AddPoint adds to them, and Win or Lose copies the stage and points into the result keys.
 * Purchases are reported as form posts to the game server through a GrWww object, and owned
 * weapons are asked of the store inventory.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;
using Payment;

public static class GrUser {
	public enum RESULT_TYPE { NONE, WIN, LOSE }

	/// <summary>
	/// Empty until Init reads the saved name.
	/// </summary>
	public static string PlayerName = string.Empty;

	/// <summary>
	/// Total of the points of every won stage; reads 0 before the first win.
	/// </summary>
	public static int PointAll {
		get { return PlayerPrefs.GetInt("point_all"); }
		private set { PlayerPrefs.SetInt("point_all", value); }
	}

	public static void Init() {
		PlayerName = PlayerPrefs.GetString("player_name", string.Empty);
	}

	public static void SavePlayer() {
		PlayerPrefs.SetString("player_name", PlayerName);
		PlayerPrefs.Save();
	}

	public static int SoundSwitch() {
		// Sound reads as on (1) until SoundChange saves another value.
		return PlayerPrefs.GetInt("sound", 1);
	}

	public static void SoundChange(int sound) {
		PlayerPrefs.SetInt("sound", sound);
		PlayerPrefs.Save();
	}

	public static T Get<T>(string key) {
		return (T)(object)PlayerPrefs.GetInt(key);
	}

	public static RESULT_TYPE GetResult() {
		// With no saved result this reads 0, which is NONE.
		return (RESULT_TYPE)PlayerPrefs.GetInt("result");
	}

	/// <summary>
	/// Resets s_point to 0, so that points from an earlier stage do not carry over into AddPoint.
	/// </summary>
	public static void StartStage(int main, int sub) {
		PlayerPrefs.SetInt("s_cur", main);
		PlayerPrefs.SetInt("s_cur_sub", sub);
		PlayerPrefs.SetInt("s_id", main);
		PlayerPrefs.SetInt("s_point", 0);
		PlayerPrefs.Save();
	}

	public static string GetCurrentStageId() {
		// Stage 2, sub stage 3 gives "2-3".
		return PlayerPrefs.GetInt("s_cur") + "-" + PlayerPrefs.GetInt("s_cur_sub");
	}

	// points of the stage being played
	public static int AddPoint(int point) {
		// Not saved to disk here; the Save in Win or Lose writes the total.
		int p = PlayerPrefs.GetInt("s_point") + point;
		PlayerPrefs.SetInt("s_point", p);
		return p;
	}

	public static void Win() {
		int main = PlayerPrefs.GetInt("s_cur");
		int sub = PlayerPrefs.GetInt("s_cur_sub");
		int point = PlayerPrefs.GetInt("s_point");
		PlayerPrefs.SetInt("result", (int)RESULT_TYPE.WIN);
		PlayerPrefs.SetInt("r_stage", main);
		PlayerPrefs.SetInt("r_stage_sub", sub);
		PlayerPrefs.SetInt("r_point", point);
		// Only a higher score replaces the record, so a tie keeps the old one.
		if (point > GetRecordScore(main)) {
			PlayerPrefs.SetInt("record_" + main, point);
		}
		PointAll += point;
		// the last sub stage opens the next stage
		if (sub == 4 && !CheckOpenStage(main + 1)) {
			PlayerPrefs.SetInt("open_stage", main + 1);
		}
		PlayerPrefs.Save();
	}

	public static void Lose() {
		PlayerPrefs.SetInt("result", (int)RESULT_TYPE.LOSE);
		PlayerPrefs.SetInt("r_stage", PlayerPrefs.GetInt("s_cur"));
		PlayerPrefs.SetInt("r_stage_sub", PlayerPrefs.GetInt("s_cur_sub"));
		PlayerPrefs.SetInt("r_point", PlayerPrefs.GetInt("s_point"));
		PlayerPrefs.Save();
	}

	public static bool CheckOpenStage(int stage) {
		// Stage 1 is always open, even while open_stage is unset and reads 0.
		return stage == 1 || stage <= PlayerPrefs.GetInt("open_stage");
	}

	public static int GetRecordScore(int stage) {
		return PlayerPrefs.GetInt("record_" + stage);
	}

	public static string GetOriginIdForPublic() {
		// Made once as 32 hex digits, then kept for every later call.
		if (!PlayerPrefs.HasKey("origin_id")) {
			PlayerPrefs.SetString("origin_id", System.Guid.NewGuid().ToString("N"));
			PlayerPrefs.Save();
		}
		return PlayerPrefs.GetString("origin_id");
	}

	public static int GetStar() {
		return PlayerPrefs.GetInt("star");
	}

	public static int PurchasedStar(int star) {
		int s = GetStar() + star;
		PlayerPrefs.SetInt("star", s);
		PlayerPrefs.Save();
		return s;
	}

	public static void SendPurchasedStar(string item_id, int before, int after) {
		WWWForm form = new WWWForm();
		form.AddField("user_id", GetOriginIdForPublic());
		form.AddField("item_id", item_id);
		form.AddField("before", before);
		form.AddField("after", after);
		Post("purchased/star", form);
	}

	public static void SendPurchased(string item_id) {
		WWWForm form = new WWWForm();
		form.AddField("user_id", GetOriginIdForPublic());
		form.AddField("item_id", item_id);
		Post("purchased/item", form);
	}

	// to the game server through /GrWww, when the scene has it
	private static void Post(string path, WWWForm form) {
		// The leading slash matches only a root object named GrWww. With no callback, GrWww still
		// caches the reply but sends it to no one.
		GameObject grWww = GameObject.Find("/GrWww");
		if (grWww != null) {
			grWww.SendMessage("CallRequest", new GrWwwRequest(grWww.transform, path, form, null));
		}
	}

	// KEN is always owned, the others are non consumable items of the store
	public static Dictionary<WEAPON_TYPE, int> GetAllWeapon() {
		// KEN is 1 whatever the store says; each other weapon is 1 only while its store item
		// exists.
		Dictionary<WEAPON_TYPE, int> weapons = new Dictionary<WEAPON_TYPE, int>();
		weapons[WEAPON_TYPE.KEN] = 1;
		weapons[WEAPON_TYPE.AX] = StoreInventory.NonConsumableItemExists(PaymentAssets.ID_WEAPON_AX) ? 1 : 0;
		weapons[WEAPON_TYPE.HAMMER] = StoreInventory.NonConsumableItemExists(PaymentAssets.ID_WEAPON_HAMMER) ? 1 : 0;
		weapons[WEAPON_TYPE.SPEAR] = StoreInventory.NonConsumableItemExists(PaymentAssets.ID_WEAPON_SPEAR) ? 1 : 0;
		return weapons;
	}

	public static WEAPON_TYPE GetWeapon() {
		// With nothing saved this reads 0, which is KEN.
		return (WEAPON_TYPE)PlayerPrefs.GetInt("weapon");
	}

	public static void SetWeapon(WEAPON_TYPE weapon) {
		PlayerPrefs.SetInt("weapon", (int)weapon);
		PlayerPrefs.Save();
	}

	public static int GetCoin() {
		return PlayerPrefs.GetInt("coin");
	}

	public static int CameraAngle() {
		return PlayerPrefs.GetInt("camera_angle", 1);
	}
}
