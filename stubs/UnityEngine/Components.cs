// Engine stand-in (UnityEngine): the built-in components the scripts use. Nothing is drawn or
// played: GUI elements keep their state, sounds are logged, art is a blank placeholder.
namespace UnityEngine {
	public class Texture : Object {
	}

	public class AudioClip : Object {
	}

	public class Camera : Behaviour {
		/// <summary>
		/// One bit per layer; a GUIText or GUITexture is drawn only when its layer's bit is set.
		/// </summary>
		public int cullingMask = -1;

		/// <summary>
		/// The enabled camera of the object tagged "MainCamera".
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject go in Host.objects) {
					Camera c = go.GetComponent<Camera>();
					if (go.tag == "MainCamera" && c != null && c.enabled) {
						return c;
					}
				}
				return null;
			}
		}
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		/// <summary>
		/// The element covers its viewport position on the screen plus pixelInset.
		/// </summary>
		public bool HitTest(Vector3 screenPosition) {
			Vector3 p = transform.position;
			Rect r = new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
			return r.Contains(screenPosition);
		}
	}

	public class GUIText : Behaviour {
		public string text = string.Empty;
		public int fontSize;
		public Vector2 pixelOffset;
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class ParticleSystem : Component {
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}
	}

	public class Collider : Component {
	}

	/// <summary>
	/// The glow around an item; the engine has no public type for it, so scripts reach it by name.
	/// </summary>
	internal class Halo : Behaviour {
	}

	/// <summary>
	/// Animation is not played here: parameters and triggers are taken and dropped.
	/// </summary>
	public class Animator : Behaviour {
		public void SetFloat(string name, float value) {
		}

		public void SetTrigger(string name) {
		}
	}

	public class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip) {
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) {
			Debug.Log("Sound: " + clip.name);
		}
	}
}
