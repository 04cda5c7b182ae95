/*
 * Forwards two callbacks as SendMessage calls on this GameObject, under names that Base defines:
 * ShowLoading2Play with a fixed message, and ShowMain.
 */
using UnityEngine;

namespace Menu {
    public class BaseCallback : MonoBehaviour {
        // Use this for initialization
        void Start() {
            GrUser.Init();
        }

        void PlayDefault(string callbackParams) {
            SendMessage("ShowLoading2Play", "joystick up is to jump");
        }

        void CallShowMain(string callbackParams) {
            SendMessage("ShowMain");
        }
    }
}
