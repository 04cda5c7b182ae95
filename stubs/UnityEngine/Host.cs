// Engine stand-in (UnityEngine): what a host program calls to drive the engine — load a scene by
// name (sceneBuilder makes its objects), step frames, feed touches, keys, typed text, GUI clicks and
// trigger contacts. A frame runs as the engine runs it: Start before a script's first Update,
// Update, due Invokes, coroutines, OnGUI, then a scene load asked for during the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public const float frameTime = 1f / 30f;

		/// <summary>
		/// Builds the named scene's objects; their scripts wake once it returns.
		/// </summary>
		public static Action<string> sceneBuilder;
		public static string dataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static SystemLanguage language = SystemLanguage.English;
		public static bool quit;
		/// <summary>
		/// The GUI controls drawn in the last frame: labels, "[field text]" and "&lt;button&gt;".
		/// </summary>
		public static List<string> gui = new List<string>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Pending> invokes = new List<Pending>();
		internal static List<Routine> routines = new List<Routine>();
		internal static object noValue = new object();
		internal static bool inFrame;
		internal static string pendingLevel;
		internal static string typed;
		internal static string clicked;
		private static List<MonoBehaviour> sleeping;
		private static List<Touch> nextTouches = new List<Touch>();
		private static List<KeyCode> nextKeys = new List<KeyCode>();

		internal class Pending {
			public MonoBehaviour owner;
			public string method;
			public float due;

			public Pending(MonoBehaviour owner, string method, float due) {
				this.owner = owner;
				this.method = method;
				this.due = due;
			}
		}

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;

			public Routine(MonoBehaviour owner, IEnumerator body) {
				this.owner = owner;
				this.body = body;
			}

			/// <summary>
			/// Resumes the body; false once it has finished.
			/// </summary>
			public bool Step() {
				WWW www = body.Current as WWW;
				if (www != null && !www.isDone) {
					return true;
				}
				return body.MoveNext();
			}
		}

		/// <summary>
		/// The scene's objects, children included.
		/// </summary>
		public static List<GameObject> Objects() {
			return new List<GameObject>(objects);
		}

		/// <summary>
		/// Takes the object and its children out of the scene, to be copied by Instantiate.
		/// </summary>
		public static void MakePrefab(GameObject go) {
			objects.Remove(go);
			foreach (Transform child in go.transform.children) {
				MakePrefab(child.gameObject);
			}
		}

		/// <summary>
		/// Empties the scene, the clock and the input, for a fresh start.
		/// </summary>
		public static void Reset() {
			foreach (GameObject go in Objects()) {
				Object.Destroy(go);
			}
			invokes.Clear();
			routines.Clear();
			Time.time = 0;
			Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			pendingLevel = null;
			typed = null;
			clicked = null;
			quit = false;
			nextTouches.Clear();
			nextKeys.Clear();
		}

		/// <summary>
		/// Drops every object not kept by DontDestroyOnLoad and builds the named scene.
		/// </summary>
		public static void LoadLevel(string name) {
			foreach (GameObject go in Objects()) {
				if (go.transform.parent == null && !go.keepOnLoad) {
					Object.Destroy(go);
				}
			}
			Application.loadedLevelName = name;
			sleeping = new List<MonoBehaviour>();
			sceneBuilder(name);
			List<MonoBehaviour> woken = sleeping;
			sleeping = null;
			Wake(woken);
		}

		/// <summary>
		/// Calls Awake now, or once the scene being built is complete.
		/// </summary>
		internal static void Wake(List<MonoBehaviour> scripts) {
			if (sleeping != null) {
				sleeping.AddRange(scripts);
				return;
			}
			foreach (MonoBehaviour m in scripts) {
				if (m && objects.Contains(m.gameObject)) {
					Call(m, "Awake", noValue);
				}
			}
		}

		public static void Touch(Vector2 position, TouchPhase phase) {
			Touch t = new Touch();
			t.position = position;
			t.phase = phase;
			nextTouches.Add(t);
		}

		public static void KeyUp(KeyCode key) {
			nextKeys.Add(key);
		}

		/// <summary>
		/// The text that the next GUI text field takes in place of its own.
		/// </summary>
		public static void Type(string text) {
			typed = text;
		}

		/// <summary>
		/// The next GUI button with this label reports a click.
		/// </summary>
		public static void Click(string label) {
			clicked = label;
		}

		/// <summary>
		/// other's collider enters target's trigger.
		/// </summary>
		public static void Trigger(GameObject target, GameObject other) {
			target.Broadcast("OnTriggerEnter", other.GetComponent<Collider>());
		}

		public static void Wait(float seconds) {
			for (int i = 0; i < seconds / frameTime - 0.001f; i++) {
				Frame();
			}
		}

		/// <summary>
		/// One frame of 1/30 s; the touches and keys fed since the last frame are its input.
		/// </summary>
		public static void Frame() {
			inFrame = true;
			Time.realtimeSinceStartup += frameTime;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.touches = nextTouches;
			Input.keysUp = nextKeys;
			nextTouches = new List<Touch>();
			nextKeys = new List<KeyCode>();

			List<MonoBehaviour> scripts = Scripts();
			foreach (MonoBehaviour m in scripts) {
				if (m && m.enabled && !m.started) {
					m.started = true;
					Call(m, "Start", noValue);
				}
			}
			foreach (MonoBehaviour m in scripts) {
				if (m && m.enabled) {
					Call(m, "Update", noValue);
				}
			}
			foreach (Pending p in invokes.ToArray()) {
				if (p.due <= Time.time) {
					invokes.Remove(p);
					if (p.owner) {
						Call(p.owner, p.method, noValue);
					}
				}
			}
			foreach (Routine r in routines.ToArray()) {
				if (!r.owner || !r.Step()) {
					routines.Remove(r);
				}
			}
			gui.Clear();
			foreach (MonoBehaviour m in Scripts()) {
				if (m.enabled && m.started) {
					Call(m, "OnGUI", noValue);
				}
			}
			typed = null;
			clicked = null;
			inFrame = false;
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		private static List<MonoBehaviour> Scripts() {
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in objects) {
				foreach (Component c in go.components) {
					if (c is MonoBehaviour) {
						scripts.Add((MonoBehaviour)c);
					}
				}
			}
			return scripts;
		}

		/// <summary>
		/// Calls the script's method of that name, public or private, the nearest up the class
		/// chain; with no parameters when it takes none. A method that returns IEnumerator runs as
		/// a coroutine. False when the script has no such method.
		/// </summary>
		internal static bool Call(MonoBehaviour target, string method, object value) {
			for (Type t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (mi.Name != method || mi.IsAbstract) {
						continue;
					}
					ParameterInfo[] ps = mi.GetParameters();
					object[] args;
					if (ps.Length == 0) {
						args = new object[0];
					} else if (ps.Length == 1 && value != noValue) {
						args = new object[] { value == null || ps[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, ps[0].ParameterType) };
					} else {
						continue;
					}
					try {
						object ret = mi.Invoke(target, args);
						if (ret is IEnumerator) {
							target.StartCoroutine((IEnumerator)ret);
						}
					}
					catch (TargetInvocationException e) {
						// as the engine does: the script's exception is logged and the frame goes on
						Debug.Log(e.InnerException);
					}
					return true;
				}
			}
			return false;
		}
	}
}
