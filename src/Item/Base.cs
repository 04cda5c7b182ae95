/*
 * Base for pickups that spin about their y axis and run ItemAction once, on the player's first
 * trigger contact; FadeOut removes the item.
 */
using UnityEngine;

namespace Item {
	public abstract class Base : MonoBehaviour {
		private const string PLAYER = "Player";
		public float rotateRate = 30;

		private bool active = true;

		void Update() {
			transform.Rotate(0, rotateRate * Time.deltaTime, 0);
		}

		void OnTriggerEnter(Collider other) {
			// only the first contact of the player counts
			if (active && other.tag == PLAYER) {
				active = false;
				ItemAction(other);
			}
		}

		protected abstract void ItemAction(Collider player);

		protected void FadeOut() {
			Destroy(gameObject);
		}
	}
}
