/*
 * Forwards trigger contacts with colliders tagged Enemy to the player as EnterSwordEnemy, but only
 * while the player's Move component reports an attack with the sword weapon type selected.
 */
using UnityEngine;

namespace Player
{
    public class Ken : MonoBehaviour
    {
        public Transform player;
        public Move moveScript;
        protected WEAPON_TYPE weapon;

        void Init()
        {
            moveScript = player.GetComponent<Move>();
        }

        void Start()
        {
            Init();
            this.weapon = WEAPON_TYPE.KEN;
        }

        void OnTriggerEnter(Collider other)
        {
            if (moveScript.attack && moveScript.weaponType == this.weapon)
            {
                if (other.tag == "Enemy")
                {
                    player.SendMessage("EnterSwordEnemy", other);
                }
            }
        }

    }
}
