// The tests' shared steps: a fresh engine and store, the game from its splash scene, taps and
// holds on the example's scene objects, the log, and the game server stand-in on this machine.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game {
	private static StringWriter log;
	private static int port;

	/// <summary>
	/// Empty scene, new saved data, the store's handlers of earlier games dropped, a new log.
	/// </summary>
	public static void Fresh() {
		Host.Reset();
		Host.dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Host.sceneBuilder = Scenes.Build;
		Scenes.serverUrl = "http://127.0.0.1:" + Server() + "/";
		UnityEngine.Random.seed = 1;
		foreach (FieldInfo f in typeof(StoreEvents).GetFields()) {
			Delegate d = (Delegate)f.GetValue(null);
			foreach (Delegate h in d.GetInvocationList()) {
				if (h.Target is Payment.PaymentHandler) {
					d = Delegate.Remove(d, h);
				}
			}
			f.SetValue(null, d);
		}
		typeof(Payment.PaymentBase).GetField("interstitialCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		log = new StringWriter();
		Console.SetOut(log);
	}

	/// <summary>
	/// The splash scene until the menu has slid in.
	/// </summary>
	public static void Menu() {
		Fresh();
		Splash();
	}

	public static void Splash() {
		Host.LoadLevel("splash");
		Host.Wait(16);
	}

	/// <summary>
	/// Play from the menu, then the stage's start message and its Play button.
	/// </summary>
	public static void Stage() {
		Tap("/MenuMain/ButtonPlay");
		Host.Frame();
		Send("/Player", "ShowStartMessage");
		Send("/Player", "TapButton", 0);
	}

	public static void Tap(string path) {
		Scenes.Tap(Scenes.Find(path, 1));
	}

	public static void Tap(string path, int n) {
		Scenes.Tap(Scenes.Find(path, n));
	}

	/// <summary>
	/// A finger held still on the object for that long.
	/// </summary>
	public static void Hold(string path, float seconds) {
		Transform t = Scenes.Find(path, 1);
		Rect r = t.guiTexture.pixelInset;
		Vector2 at = new Vector2(t.position.x * Screen.width + r.x + r.width / 2, t.position.y * Screen.height + r.y + r.height / 2);
		for (float s = 0; s < seconds; s += Host.frameTime) {
			Host.Touch(at, TouchPhase.Stationary);
			Host.Frame();
		}
	}

	public static void Send(string path, string message) {
		GameObject.Find(path).SendMessage(message);
	}

	public static void Send(string path, string message, object value) {
		GameObject.Find(path).SendMessage(message, value);
	}

	public static GameObject Find(string path) {
		return GameObject.Find(path);
	}

	public static string Text(string path) {
		return GameObject.Find(path).guiText.text;
	}

	public static string Log() {
		return log.ToString();
	}

	public static int Mask() {
		return Camera.main.cullingMask;
	}

	public static object Field(object target, string name) {
		return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
	}

	/// <summary>
	/// The server stand-in, started once on a free port of this machine.
	/// </summary>
	public static int Server() {
		if (port == 0) {
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			global::Server.RankingServer.Start(port, Path.Combine(AppContext.BaseDirectory, global::Server.RankingServer.DataFileName));
		}
		return port;
	}
}
