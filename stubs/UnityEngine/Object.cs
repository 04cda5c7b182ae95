// Engine stand-in (UnityEngine): objects, components and the scene tree, with the engine's rules:
// destroyed objects compare equal to null, SendMessage looks up public and private methods up the
// class chain, and paths with a leading "/" start from the scene root.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Models engine objects. A destroyed object compares equal to null and tests false. Game
	/// objects register in Host.objects when created and carry a Transform as their first
	/// component, and transforms form the tree that path lookups walk. Messages go through
	/// Host.Call, and added or copied scripts go through Host.Wake. Invoke and StartCoroutine queue
	/// their work on Host's lists.
	/// </summary>
	public class Object {
		private string objName;
		internal bool destroyed;

		public virtual string name {
			get { return objName; }
			set { objName = value; }
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public override bool Equals(object o) {
			return this == (o as Object);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Destruction happens at once, children first, and no OnDestroy or OnDisable is called;
		/// Unity delays it to the end of the frame and calls those messages.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject go = obj as GameObject;
			if (go != null) {
				for (int i = go.transform.childCount - 1; i >= 0; i--) {
					Destroy(go.transform.GetChild(i).gameObject);
				}
				foreach (Component c in go.components.ToArray()) {
					c.destroyed = true;
				}
				go.components.Clear();
				go.destroyed = true;
				Host.objects.Remove(go);
				if (go.transform.parentTransform != null) {
					go.transform.parentTransform.children.Remove(go.transform);
				}
			} else if (obj is Component) {
				obj.destroyed = true;
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			if (go == null) {
				go = ((Component)target).gameObject;
			}
			go.keepOnLoad = true;
		}

		/// <summary>
		/// Copies the object with its children and components into the scene; the copies are woken
		/// as a scene's objects are.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject;
			if (source == null) {
				source = ((Component)original).gameObject;
			}
			List<MonoBehaviour> woken = new List<MonoBehaviour>();
			GameObject copy = Copy(source, source.name + "(Clone)", woken);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.Wake(woken);
			if (original is GameObject) {
				return copy;
			}
			// For a component, the copy's Transform is returned whatever the component's type,
			// where Unity returns the copy of that same component.
			return copy.transform;
		}

		private static GameObject Copy(GameObject source, string name, List<MonoBehaviour> woken) {
			GameObject copy = new GameObject(name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					// A shallow copy: reference fields still point at the source's objects, where
					// Unity points references inside the copied hierarchy at the copies.
					Component clone = (Component)c.MemberwiseClone();
					clone.gameObject = copy;
					copy.components.Add(clone);
					if (clone is MonoBehaviour) {
						((MonoBehaviour)clone).started = false;
						woken.Add((MonoBehaviour)clone);
					}
				}
			}
			foreach (Transform child in source.transform.children.ToArray()) {
				Copy(child.gameObject, child.name, woken).transform.SetParentLocal(copy.transform);
			}
			return copy;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool keepOnLoad;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)Add(new T());
		}

		/// <summary>
		/// Adds an engine component by its class name, as "Halo".
		/// </summary>
		public Component AddComponent(string className) {
			Type t = typeof(GameObject).Assembly.GetType("UnityEngine." + className);
			return Add((Component)Activator.CreateInstance(t, true));
		}

		private Component Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) {
				Host.Wake(new List<MonoBehaviour> { (MonoBehaviour)c });
			}
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T) {
					return (T)c;
				}
			}
			return null;
		}

		public Component GetComponent(string type) {
			foreach (Component c in components) {
				if (c.GetType().Name == type) {
					return c;
				}
			}
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		/// <summary>
		/// Calls the method on every script of this object that has it; logs when none does.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			if (!Broadcast(methodName, value)) {
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// Calls the method on every script of this object that has it; false when none does.
		/// </summary>
		internal bool Broadcast(string methodName, object value) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour && Host.Call((MonoBehaviour)c, methodName, value)) {
					received = true;
				}
			}
			return received;
		}

		public void SendMessage(string methodName) {
			SendMessage(methodName, Host.noValue);
		}

		public static GameObject Find(string name) {
			Transform t = Transform.FindPath(null, name);
			return t == null ? null : t.gameObject;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Host.objects) {
				if (go.tag == tag) {
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }
		public GUITexture guiTexture { get { return gameObject.GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return gameObject.GetComponent<GUIText>(); } }
		public Camera camera { get { return gameObject.GetComponent<Camera>(); } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return gameObject.GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(string type) {
			return gameObject.GetComponent(type);
		}

		public void SendMessage(string methodName, object value) {
			gameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName) {
			gameObject.SendMessage(methodName);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>
		/// Calls the method after that many seconds of game time (scaled by Time.timeScale).
		/// </summary>
		public void Invoke(string methodName, float time) {
			Host.invokes.Add(new Host.Pending(this, methodName, Time.time + time));
		}

		/// <summary>
		/// Runs to the first yield now, then resumes once a frame (a WWW: once it is done).
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			Host.Routine r = new Host.Routine(this, routine);
			if (r.Step()) {
				Host.routines.Add(r);
			}
			return new Coroutine();
		}
	}

	public class Coroutine {
	}

	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		/// <summary>
		/// Setting the parent keeps the world position and rotation.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				SetParentLocal(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParentLocal(Transform p) {
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = p;
			if (p != null) {
				p.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		public Transform Find(string name) {
			return FindPath(this, name);
		}

		public Transform FindChild(string name) {
			return FindPath(this, name);
		}

		/// <summary>
		/// "a/b" below from; "/a/b" from the scene root; a name with no slash and no from: anywhere.
		/// </summary>
		internal static Transform FindPath(Transform from, string path) {
			string[] parts = path.TrimStart('/').Split('/');
			List<Transform> level = new List<Transform>();
			if (from != null && !path.StartsWith("/")) {
				level = from.children;
			} else {
				foreach (GameObject go in Host.objects) {
					if (go.transform.parentTransform == null || (from == null && !path.StartsWith("/") && parts.Length == 1)) {
						level.Add(go.transform);
					}
				}
			}
			Transform found = null;
			foreach (string part in parts) {
				found = null;
				foreach (Transform t in level) {
					if (t.name == part) {
						found = t;
						break;
					}
				}
				if (found == null) {
					return null;
				}
				level = found.children;
			}
			return found;
		}

		/// <summary>
		/// Moves in the object's own axes.
		/// </summary>
		public void Translate(float x, float y, float z) {
			position = position + rotation * new Vector3(x, y, z);
		}

		/// <summary>
		/// Turns by Euler degrees about the object's own axes.
		/// </summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) {
			localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public void LookAt(Vector3 worldPosition) {
			rotation = Quaternion.LookRotation(worldPosition - position);
		}
	}
}
