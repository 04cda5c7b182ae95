// The host's part of the game's scenes: each scene's objects under the names that the scripts look
// up, on the layers that Menu.Base and Player.Gui switch, with the fields the scene sets. Art is a
// blank placeholder texture.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Build is the scene builder that Program hands to Host, which calls it with each level name that
/// is loaded.
/// </summary>
public static class Scenes {
	/// <summary>
	/// The game server's base URL for GrWww; GAME_SERVER_URL points it elsewhere.
	/// </summary>
	public static string serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8765/";

	public static void Build(string scene) {
		// Only "splash", "menu" and "trans" have builders; any other name adds no objects.
		switch (scene) {
		case "splash":
			SplashScene();
			break;
		case "menu":
			MenuScene();
			break;
		case "trans":
			StageScene();
			break;
		}
	}

	/// <summary>
	/// One texture is shared by every GUITexture made here; it is also the stage row's lock1, while
	/// lock2 is a separate instance.
	/// </summary>
	private static Texture blank = new Texture();

	private static GameObject Obj(string name, Transform parent, int layer, float x, float y) {
		GameObject go = new GameObject(name);
		go.layer = layer;
		// The parent is set before the local position, so (x, y) is an offset from the parent.
		// ScrollUp at (-0.2, 0.3) under a layer at (0.75, 0.5) lands at (0.55, 0.8).
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 1);
		return go;
	}

	private static GameObject Tex(string name, Transform parent, int layer, float x, float y) {
		GameObject go = Obj(name, parent, layer, x, y);
		go.AddComponent<GUITexture>().texture = blank;
		return go;
	}

	private static GUIText Text(string name, Transform parent, int layer, float x, float y) {
		// The text starts empty, so Show lists it only once a script sets it.
		return Obj(name, parent, layer, x, y).AddComponent<GUIText>();
	}

	private static void MainCamera() {
		GameObject cam = Obj("Main Camera", null, 0, 0, 1);
		// The tag is what Camera.main looks for, and Show filters objects by that camera's culling
		// mask.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
	}

	private static void SplashScene() {
		// The splash scene holds only the payment object and the camera.
		Obj("PaymentBase", null, 0, 0, 0).AddComponent<Payment.PaymentBase>();
		MainCamera();
	}

	/// <summary>
	/// A scrolling layer: the list moves with its Scroll child, which rests at y 0 on screen.
	/// </summary>
	private static GameObject ScrollLayer(string name, int layer) {
		GameObject go = Obj(name, null, layer, 0.75f, 0.5f);
		// At a local y of -0.5 under a layer at y 0.5, Scroll sits at y 0.
		Obj("Scroll", go.transform, layer, 0, -0.5f);
		Tex("ScrollUp", go.transform, layer, -0.2f, 0.3f);
		Tex("ScrollDown", go.transform, layer, -0.2f, -0.3f);
		Tex("ButtonPrevious", go.transform, layer, -0.2f, 0);
		Tex("background", go.transform, layer, 0, 0);
		return go;
	}

	/// <summary>
	/// A list row kept out of the scene, for the layer to copy.
	/// </summary>
	private static GameObject Row(string name, int layer) {
		// No parent, so the row stays out of the layers until it is made a prefab.
		GameObject go = Tex(name, null, layer, 0, 0);
		Text("Text", go.transform, layer, 0, 0);
		return go;
	}

	private static Transform Prefab(GameObject row) {
		// Host registers the row as a prefab; the list component gets its transform as the row to
		// copy.
		Host.MakePrefab(row);
		return row.transform;
	}

	private static T Button<T>(string name, Transform parent, int layer, float x, float y) where T : MonoBehaviour, new() {
		GameObject go = Tex(name, parent, layer, x, y);
		// Each button has a child named "Text", the same name that Row gives its label.
		Text("Text", go.transform, layer, 0, 0);
		return go.AddComponent<T>();
	}

	private static void MenuButton(string name, Transform parent, int layer, float y, string title, string callback) {
		Menu.Button b = Button<Menu.Button>(name, parent, layer, 0, y);
		b.title = title;
		b.callback = callback;
	}

	private static void MenuScene() {
		// The lists come first, so that they place their rows before the menu parks its layers.
		GameObject row = Row("ButtonStage", 13);
		Tex("Locked", row.transform, 13, 0, 0);
		Menu.ButtonStage stageRow = row.AddComponent<Menu.ButtonStage>();
		stageRow.lock1 = blank;
		stageRow.lock2 = new Texture();
		ScrollLayer("MenuStage", 13).AddComponent<Menu.MenuStage>().btnStageBase = Prefab(row);

		row = Row("ButtonRecord", 16);
		row.AddComponent<Menu.ButtonRecord>();
		ScrollLayer("MenuRecord", 16).AddComponent<Menu.MenuRecord>().btnRecordBase = Prefab(row);

		row = Row("ButtonRecordRanking", 17);
		row.AddComponent<Menu.ButtonRecordRanking>();
		ScrollLayer("MenuRecordRanking", 17).AddComponent<Menu.MenuRecordRanking>().btnRankingBase = Prefab(row);

		row = Row("ButtonShop", 18);
		Tex("Thumbnail", row.transform, 18, 0, 0);
		row.AddComponent<Menu.ButtonShop>();
		GameObject shop = ScrollLayer("MenuShop", 18);
		// The restore button is a child of the shop layer, and MenuShop gets its transform.
		Menu.ButtonShopRestore restore = Button<Menu.ButtonShopRestore>("ButtonShopRestore", shop.transform, 18, 0, 0.3f);
		Tex("Thumbnail", restore.transform, 18, 0, 0);
		Menu.MenuShop menuShop = shop.AddComponent<Menu.MenuShop>();
		menuShop.btnShopBase = Prefab(row);
		menuShop.restoreButton = restore.transform;

		GameObject main = Obj("MenuMain", null, 15, 0.75f, 0.5f);
		Button<Menu.ButtonPlay>("ButtonPlay", main.transform, 15, 0, 0.3f);
		MenuButton("ButtonStage", main.transform, 15, 0.1f, "Stage", "OutAndShowStage");
		MenuButton("ButtonRecord", main.transform, 15, -0.1f, "Record", "OutAndShowRecord");
		MenuButton("ButtonShop", main.transform, 15, -0.3f, "Shop", "OutAndShowShop");
		// MenuPlay exists only to hold the single default play button.
		MenuButton("ButtonDefault", Obj("MenuPlay", null, 12, 0.75f, 0.5f).transform, 12, 0, "Play", "PlayDefault");

		GameObject loading = Tex("Loading", null, 14, 0.5f, 0.5f);
		Text("Text", loading.transform, 14, 0, 0);
		// The bar starts with "..." so that it is listed while loading is shown.
		Text("Bar", loading.transform, 14, 0, 0).text = "...";
		loading.AddComponent<Menu.Loading>();
		// The back button sits on the loading layer and calls CallShowMain.
		Menu.ButtonPrevious back = Button<Menu.ButtonPrevious>("ButtonBack", loading.transform, 14, 0.35f, -0.35f);
		back.title = "Back";
		back.callback = "CallShowMain";

		GameObject input = Obj("InputUserName", null, 11, 0.5f, 0.5f);
		Tex("back", input.transform, 11, 0, 0);
		input.AddComponent<InputUserName>();

		GameObject menuBase = Obj("MenuBase", null, 11, 0, 0);
		Text("LeftText", menuBase.transform, 11, 0.05f, 0.9f);
		Button<Menu.ButtonUsername>("ButtonSetting", menuBase.transform, 11, 0.1f, 0.1f);
		menuBase.AddComponent<Menu.Base>().loading = loading.transform;
		menuBase.AddComponent<Menu.BaseCallback>();

		Tex("Background", null, 11, 0.75f, 0.5f).AddComponent<Menu.Background>();
		Obj("Player", null, 0, 0, 0).AddComponent<Animator>();
		// The root name GrWww is what GrUser.Post finds. The URL ends in a slash because GrWww
		// appends each request path to it directly.
		Obj("GrWww", null, 0, 0, 0).AddComponent<GrWww>().baseUrl = serverUrl;
		MainCamera();
	}

	private static void StageScene() {
		GameObject player = Obj("Player", null, 0, 0, 0);
		// The "Player" tag is what Item.Base checks before running an item's action.
		player.tag = "Player";
		player.AddComponent<Collider>();
		Player.Gui gui = player.AddComponent<Player.Gui>();
		player.AddComponent<Player.Move>();

		// layers: 8 always drawn, 9 the play buttons, 10 the message
		Transform g = Obj("GUI", null, 8, 0, 0).transform;
		GameObject hint = Tex("HintBox", g, 8, 0.5f, 0.6f);
		// The hint box and its text start hidden.
		hint.guiTexture.enabled = false;
		Text("HintText", hint.transform, 8, 0, 0).enabled = false;
		Text("LabelCoin", g, 8, 0.02f, 0.9f);
		Text("LabelStarText", Tex("LabelStar", g, 8, 0.02f, 0.85f).transform, 8, 0, 0);
		Tex("ButtonStar", g, 9, 0.9f, 0.3f);
		// Five hearts, the same as Player.Move's cap, at x 0.03, 0.06 and so on up to 0.15.
		gui.hearts = new Transform[5];
		for (int i = 0; i < 5; i++) {
			gui.hearts[i] = Tex("Heart" + (i + 1), g, 8, 0.03f + 0.03f * i, 0.95f).transform;
		}
		gui.guiScoreBase = Tex("ScoreBase", g, 8, 0, 0.97f).transform;
		gui.guiTime = Text("Time", g, 8, 0.4f, 0.97f).transform;
		gui.guiScore = Text("Score", g, 8, 0.6f, 0.97f).transform;
		gui.guiStage = Text("Stage", g, 8, 0.8f, 0.97f).transform;
		gui.messageTextBox = Tex("MessageBox", g, 10, 0.5f, 0.5f).transform;
		// The message box and text on layer 10 start hidden, like the hint.
		gui.messageTextBox.guiTexture.enabled = false;
		gui.messageText = Text("MessageText", g, 10, 0.5f, 0.5f).transform;
		gui.messageText.guiText.enabled = false;
		gui.menuButtons = new Transform[] { Tex("MessageButton1", g, 10, 0.4f, 0.3f).transform, Tex("MessageButton2", g, 10, 0.6f, 0.3f).transform };
		// Play buttons in the order jump, attack, camera.
		gui.buttons = new Transform[] { Tex("ButtonJump", g, 9, 0.9f, 0.1f).transform, Tex("ButtonAttack", g, 9, 0.8f, 0.1f).transform, Tex("ButtonCamera", g, 9, 0.7f, 0.1f).transform };
		GameObject pause = Tex("ButtonPause", g, 9, 0.95f, 0.9f);
		pause.AddComponent<ButtonPause>();
		gui.buttonPause = pause.transform;
		ButtonWeapon weapon = Tex("ButtonWeapon", g, 9, 0.9f, 0.5f).AddComponent<ButtonWeapon>();
		// One texture for each WEAPON_TYPE value.
		weapon.ken = new Texture();
		weapon.ax = new Texture();
		weapon.hammer = new Texture();
		weapon.spear = new Texture();
		GameObject joystick = Obj("JoystickCamera", g, 9, 0, 0);
		joystick.AddComponent<Camera>();
		gui.joystickCamera = joystick.transform;

		GameObject ken = Obj("Ken", null, 0, 0, 0);
		ken.AddComponent<Collider>();
		ken.AddComponent<Player.Ken>().player = player.transform;

		GameObject heart = Obj("Heart", null, 0, 0, 0);
		heart.AddComponent<Renderer>();
		// Halo is added by its component name.
		heart.AddComponent("Halo");
		Obj("hartParticle", heart.transform, 0, 0, 0).AddComponent<ParticleSystem>();
		heart.AddComponent<Item.Heart>();

		GameObject item = Obj("Item", null, 0, 0, 0);
		item.AddComponent<Renderer>();
		Obj("particle", item.transform, 0, 0, 0).AddComponent<ParticleSystem>();
		item.AddComponent<Item.ItemScript>();

		// The clock carries a clone name and the "ITEM" tag.
		GameObject clock = Obj("i_clock(Clone)", null, 0, 0, 0);
		clock.tag = "ITEM";
		clock.AddComponent<Item.Clock>();

		GameObject enemy = Obj("Enemy", null, 0, 0, 0);
		enemy.tag = "Enemy";
		enemy.AddComponent<Collider>();
		// Each scene's camera is made last, after its other objects.
		MainCamera();
	}

	/// <summary>
	/// The n-th object (from 1) with that path: rows copied from one prefab share a name.
	/// </summary>
	public static Transform Find(string path, int n) {
		int cut = path.LastIndexOf('/');
		// With n of 1 or a path without a slash, this is a plain GameObject.Find, which returns
		// the first match.
		if (n <= 1 || cut < 0) {
			GameObject go = GameObject.Find(path);
			return go == null ? null : go.transform;
		}
		GameObject parent = GameObject.Find(path.Substring(0, cut));
		for (int i = 0; parent != null && i < parent.transform.childCount; i++) {
			Transform child = parent.transform.GetChild(i);
			// Counts down over the direct children with that name. "MenuStage/Scroll/ButtonStage"
			// with n 3 gives the third such child under Scroll, or null if there are fewer.
			if (child.name == path.Substring(cut + 1) && --n == 0) {
				return child;
			}
		}
		return null;
	}

	/// <summary>
	/// A touch that begins and ends on the middle of the object's texture, a frame each; none
	/// when that is off the screen.
	/// </summary>
	public static void Tap(Transform t) {
		Rect r = t.guiTexture.pixelInset;
		Vector3 p = t.position;
		// Position (0.5, 0.5) on an 800 by 600 screen, with an inset of (-32, -32, 64, 64), gives
		// (400, 300).
		Vector2 at = new Vector2(p.x * Screen.width + r.x + r.width / 2, p.y * Screen.height + r.y + r.height / 2);
		if (at.x < 0 || at.x >= Screen.width || at.y < 0 || at.y >= Screen.height) {
			Console.WriteLine(t.name + " is off screen");
			return;
		}
		// Began and Ended each get their own frame, so scripts see the press and the release
		// separately.
		Host.Touch(at, TouchPhase.Began);
		Host.Frame();
		Host.Touch(at, TouchPhase.Ended);
		Host.Frame();
	}

	/// <summary>
	/// The level, then each GUIText on screen on a layer that the main camera draws, the shown
	/// textures, the scene's top objects, and the GUI controls of the last frame.
	/// </summary>
	public static List<string> Show() {
		List<string> lines = new List<string>();
		lines.Add("level " + Application.loadedLevelName);
		List<string> textures = new List<string>();
		List<string> roots = new List<string>();
		Camera cam = Camera.main;
		foreach (GameObject go in Host.Objects()) {
			Vector3 p = go.transform.position;
			if (go.transform.parent == null) {
				// Roots are collected before the visibility filter, so hidden and off screen
				// objects are still listed.
				roots.Add(go.name);
			}
			// Skips objects when there is no main camera, when the camera does not draw their
			// layer, or when their position lies outside 0 to 1 on either axis.
			if (cam == null || (cam.cullingMask & (1 << go.layer)) == 0 || p.x < 0 || p.x > 1 || p.y < 0 || p.y > 1) {
				continue;
			}
			if (go.guiText != null && go.guiText.enabled && go.guiText.text.Length > 0) {
				Transform parent = go.transform.parent;
				// Newlines become " / " so that each text stays on one output line.
				lines.Add((parent == null ? string.Empty : parent.name + "/") + go.name + ": " + go.guiText.text.Replace(Environment.NewLine, " / "));
			}
			if (go.guiTexture != null && go.guiTexture.enabled) {
				textures.Add(go.name);
			}
		}
		lines.Add("textures: " + string.Join(" ", textures));
		lines.Add("objects: " + string.Join(", ", roots));
		// The gui line appears only when the last frame recorded controls.
		if (Host.gui.Count > 0) {
			lines.Add("gui: " + string.Join(" ", Host.gui));
		}
		return lines;
	}
}
