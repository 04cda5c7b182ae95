/*
 * Player state: the weapon read at Start, hearts capped at 5, stage points, and an attack flag
 * held for half a second. Changes are passed on as messages to the GUI.
 */
using UnityEngine;

namespace Player {
	public class Move : MonoBehaviour {
		public bool attack;
		public WEAPON_TYPE weaponType;
		public int hearts = 5;

		void Start() {
			ChangeWeapon();
		}

		void ChangeWeapon() {
			weaponType = GrUser.GetWeapon();
		}

		void GetHeart(int n) {
			hearts += n;
			if (hearts > 5) {
				hearts = 5;
			}
			SendMessage("SetGuiHeart", hearts);
		}

		void AddScore(int n) {
			SendMessage("SetGuiScore", GrUser.AddPoint(n));
		}

		void FinishTime2Score() {
			SendMessage("ShowClearMessage");
		}

		// the sword hits while attack is set
		void Attack(int num) {
			attack = true;
			// A new attack also schedules its own EndAttack, so the flag clears half a second
			// after a call.
			Invoke("EndAttack", 0.5f);
		}

		void EndAttack() {
			attack = false;
		}
	}
}
