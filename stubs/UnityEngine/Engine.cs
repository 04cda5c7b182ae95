// Engine stand-in (UnityEngine): time, screen, input, the application, saved preferences, web
// requests, immediate-mode GUI and resources. Time and input come from the host (see Host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine {
	public static class Time {
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Host time since start, not scaled by timeScale.
		/// </summary>
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		internal static List<Touch> touches = new List<Touch>();
		internal static List<KeyCode> keysUp = new List<KeyCode>();

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) {
			return touches[index];
		}

		public static bool GetKeyUp(KeyCode key) {
			return keysUp.Contains(key);
		}
	}

	public enum SystemLanguage { English, Japanese }

	public static class Application {
		public static string loadedLevelName { get; internal set; }
		public static string persistentDataPath { get { return Host.dataPath; } }
		public static SystemLanguage systemLanguage { get { return Host.language; } }

		/// <summary>
		/// Loads the scene at the end of this frame (at once when no frame is running).
		/// </summary>
		public static void LoadLevel(string name) {
			if (Host.inFrame) {
				Host.pendingLevel = name;
			} else {
				Host.LoadLevel(name);
			}
		}

		public static void Quit() {
			Debug.Log("Application.Quit");
			Host.quit = true;
		}

		/// <summary>
		/// Nothing is rendered here, so no picture is taken.
		/// </summary>
		public static void CaptureScreenshot(string filename) {
			Debug.Log("Screenshot: " + filename);
		}
	}

	public static class Resources {
		/// <summary>
		/// Every asset is a blank placeholder; an untyped load is a sound.
		/// </summary>
		public static Object Load(string path) {
			return Load(path, typeof(AudioClip));
		}

		/// <summary>
		/// A GameObject comes back as an empty prefab named after the path's last part.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance) {
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (systemTypeInstance == typeof(GameObject)) {
				GameObject prefab = new GameObject(name);
				Host.MakePrefab(prefab);
				return prefab;
			}
			AudioClip clip = new AudioClip();
			clip.name = name;
			return clip;
		}
	}

	/// <summary>
	/// Kept in a file under persistentDataPath, written on every change.
	/// </summary>
	public static class PlayerPrefs {
		private static Dictionary<string, string> values;
		private static string loadedFrom;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		private static Dictionary<string, string> Values() {
			if (loadedFrom != FilePath) {
				loadedFrom = FilePath;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath)) {
					foreach (string line in File.ReadAllLines(FilePath)) {
						int tab = line.IndexOf('\t');
						values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				}
			}
			return values;
		}

		public static bool HasKey(string key) {
			return Values().ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue) {
			string v;
			return Values().TryGetValue(key, out v) ? int.Parse(v) : defaultValue;
		}

		public static int GetInt(string key) {
			return GetInt(key, 0);
		}

		public static string GetString(string key, string defaultValue) {
			string v;
			return Values().TryGetValue(key, out v) ? v : defaultValue;
		}

		public static string GetString(string key) {
			return GetString(key, string.Empty);
		}

		public static void SetInt(string key, int value) {
			SetString(key, value.ToString());
		}

		public static void SetString(string key, string value) {
			Values()[key] = value;
			Save();
		}

		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values()) {
				lines.Add(kv.Key + "\t" + kv.Value);
			}
			File.WriteAllLines(FilePath, lines);
		}
	}

	public class WWWForm {
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) {
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i) {
			AddField(fieldName, i.ToString());
		}
	}

	/// <summary>
	/// A real HTTP request (GET, or POST with a form). It is made when the object is created, so it
	/// is done by the time a coroutine waits on it.
	/// </summary>
	public class WWW {
		private static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public byte[] bytes = new byte[0];
		public string error;
		public bool isDone = true;

		public WWW(string url) : this(url, null) {
		}

		public WWW(string url, WWWForm form) {
			try {
				HttpResponseMessage response = form == null
					? client.GetAsync(url).GetAwaiter().GetResult()
					: client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
				bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) {
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) {
				error = e.Message;
			}
		}
	}

	public class WaitForEndOfFrame {
	}

	public enum TextAnchor { MiddleLeft }

	public class GUIStyle {
		public int fontSize;
		public TextAnchor alignment;

		public GUIStyle() {
		}

		public GUIStyle(GUIStyle other) {
			fontSize = other.fontSize;
			alignment = other.alignment;
		}
	}

	public class GUISkin {
		public GUIStyle textField = new GUIStyle();
		public GUIStyle label = new GUIStyle();
	}

	/// <summary>
	/// Immediate-mode GUI: each control drawn in a frame is listed in Host.gui; typed text and
	/// clicks come from the host.
	/// </summary>
	public static class GUI {
		public static GUISkin skin = new GUISkin();

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) {
			if (Host.typed != null) {
				text = Host.typed.Length > maxLength ? Host.typed.Substring(0, maxLength) : Host.typed;
				Host.typed = null;
			}
			Host.gui.Add("[" + text + "]");
			return text;
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			Host.gui.Add(text);
		}

		public static bool Button(Rect position, string text) {
			Host.gui.Add("<" + text + ">");
			if (Host.clicked == text) {
				Host.clicked = null;
				return true;
			}
			return false;
		}
	}
}
