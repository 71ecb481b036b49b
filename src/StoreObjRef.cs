/*
 * Holds a store controller reference and offers ShareLink. ShareLink sends a plain-text subject
 * and body containing a store link through an Android ACTION_SEND intent started from the current
 * Unity activity.
 */
using UnityEngine;

public class StoreObjRef : MonoBehaviour {

	public StoreController storeController;

	GameObject sfxObj;
	string subject = "24 ATHREYA RUN";
	string body = "Enjoy the Official game of 24 The Movie - 24 ATHREYA RUN!. Play Store Link:\n\n https://play.google.com/store/apps/details?id=com.example.athreyarun24";
	// Use this for initialization
	void Awake () {
		sfxObj = GameObject.FindGameObjectWithTag ("sfx");
	}

	public void ShareLink(){
		// A fresh intent is built on each call, so extras from an earlier share never carry over.
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
		// UnityPlayer.currentActivity exists only in an Android player, so sharing works only on
		// that platform.
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
		currentActivity.Call ("startActivity", intentObject);		
	}
}
