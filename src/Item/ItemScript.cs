/*
 * A spinning pickup that, on the first entry of a Player-tagged collider into its trigger, sends
 * GetHeart with 1, plays its first child's particles, hides itself and is destroyed five seconds
 * later.
 */
using UnityEngine;

namespace Item{
public class ItemScript : MonoBehaviour {
	private const string PLAYER = "Player";
	protected GameObject[] players;
	public Transform player;
	public float rotateRate=30;
	
	protected bool active=true;
	
	// Use this for initialization
	void Start () {
		if (players == null) {
			players = GameObject.FindGameObjectsWithTag (PLAYER);
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (0, rotateRate * Time.deltaTime, 0);
	}
	
	void OnTriggerEnter(Collider other) {
		Debug.Log ("Item Trigger "+other.name);
		if (active && other.tag == PLAYER) {
			// Cleared first so that repeated trigger entries during the delay give no extra
			// hearts.
			active = false;
			other.gameObject.SendMessage("GetHeart", 1);
			Transform ps = transform.GetChild(0);
			ps.particleSystem.Play();
			gameObject.renderer.enabled=false;
			Invoke("FadeOut",5);
		}
	}
	void FadeOut () {
		Destroy (this.gameObject);
	}
}
}
