/*
 * Pauses and resumes the game by setting the time scale to 0 or 1.
 */
using UnityEngine;

public class ButtonPause : MonoBehaviour {
	public static bool pausing;

	void Pause() {
		pausing = true;
		Time.timeScale = 0;
	}

	void Play() {
		pausing = false;
		Time.timeScale = 1;
	}
}
