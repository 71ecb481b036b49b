using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Pauses time-scaled game logic while the SDK's own UI hides the game and resumes it afterwards.
/// </summary>
public class FbInit : MonoBehaviour {

	private bool isPC;
	// Use this for initialization
	void Start () {
		if (!isPC) {
			FB.Init (InitCallback, OnHideUnity);
		}
	}

	private void InitCallback(){
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp();
		} else {
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}

	private void OnHideUnity(bool isGameShown) {
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}
}
