/*
 * Spinning pickup that sends the touching player GetClock with 30, then destroys itself.
 */
using UnityEngine;

namespace Item {
	public class Clock : Base {
		void Update() {
			transform.Rotate(0, 0, rotateRate * Time.deltaTime);
		}
		void PlayerTimeout() {
			Destroy(gameObject);
		}
		protected override void ItemAction(Collider player) {
			player.gameObject.SendMessage("GetClock", 30);
			Destroy(gameObject);
		}
	}
}
