using UnityEngine;

public class ButtonOK : MonoBehaviour {
	
	/// <summary>
	/// Assigned in the Inspector; nothing in this class reads it.
	/// </summary>
	public Transform player;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
