/*
 * At start, keeps the screen awake, targets 120 frames per second and resets the intro preference
 * to 0.
 */
using UnityEngine;

public class PresetPrefs : MonoBehaviour {

	// Use this for initialization
	void Start () {

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 120;
		PlayerPrefs.SetInt("PREFS_PLAY_INTRO", 0);

	}
}
