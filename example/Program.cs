// The example host: starts the splash scene as the engine would, then runs the commands read from
// standard input, one a line, and prints what the engine logs.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	public static void Main() {
		Host.dataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? Host.dataPath;
		Host.sceneBuilder = Scenes.Build;
		Host.LoadLevel("splash");
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) {
			if (line.Trim().Length > 0) {
				Console.WriteLine("> " + line.Trim());
				Run(line.Trim().Split(' '), line.Trim());
			}
		}
	}

	private static void Run(string[] w, string line) {
		string rest = w.Length > 1 ? line.Substring(w[0].Length + 1) : string.Empty;
		switch (w[0]) {
		case "wait":
			Host.Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
			return;
		case "key":
			Host.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
			Host.Frame();
			return;
		case "type":
			Host.Type(rest);
			Host.Frame();
			return;
		case "click":
			Host.Click(rest);
			Host.Frame();
			return;
		case "load":
			Host.LoadLevel(w[1]);
			return;
		case "show":
			foreach (string s in Scenes.Show()) {
				Console.WriteLine(s);
			}
			return;
		}
		Transform t = w.Length > 1 ? Scenes.Find(w[1], w.Length > 2 && w[0] == "tap" ? int.Parse(w[2]) : 1) : null;
		if (t == null) {
			Console.WriteLine("no object " + (w.Length > 1 ? w[1] : string.Empty));
		} else if (w[0] == "tap") {
			Scenes.Tap(t);
		} else if (w[0] == "trigger" && w.Length > 2 && Scenes.Find(w[2], 1) != null) {
			Host.Trigger(t.gameObject, Scenes.Find(w[2], 1).gameObject);
		} else if (w[0] == "send" && w.Length == 3) {
			t.SendMessage(w[2]);
		} else if (w[0] == "send" && w.Length > 3) {
			t.SendMessage(w[2], Value(w[3]));
		} else {
			Console.WriteLine("usage: wait SECONDS | tap NAME [N] | key Escape | type TEXT | click LABEL | trigger NAME OTHER | send NAME MESSAGE [ARG] | load SCENE | show");
		}
	}

	/// <summary>
	/// A message's value: a whole number, a number, true or false, else the text.
	/// </summary>
	private static object Value(string s) {
		int i;
		float f;
		bool b;
		if (int.TryParse(s, out i)) {
			return i;
		}
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) {
			return f;
		}
		if (bool.TryParse(s, out b)) {
			return b;
		}
		return s;
	}
}
