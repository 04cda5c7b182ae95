/*
 * Heart pickup that sends GetHeart with 1, plays its child particle, hides itself and schedules
 * FadeOut after five seconds.
 */
using UnityEngine;

namespace Item {
	public class Heart : Base {
		protected override void ItemAction(Collider player) {
			player.gameObject.SendMessage("GetHeart", 1);

			// パーティクルの出現
			Transform p = transform.FindChild("hartParticle");
			p.particleSystem.Play();

			// 消える
			gameObject.renderer.enabled = false;
			Behaviour h = GetComponent("Halo") as Behaviour;
			h.enabled = false;

			Invoke("FadeOut", 5);
		}
	}
}
