/*
 * On click, it plays the button sound, then asks Android to send a plain-text subject and body
 * containing a store link. It does this by building an ACTION_SEND intent through the Java bridge
 * and starting it from the current Unity activity.
 */
using UnityEngine;

public class ShareLinkButton : MonoBehaviour {
	GameObject sfxObj;
	string subject = "High School Car Parking";
	string body = "Enjoy the most realistic High School Car Parking game!. Play Store Link:\n\n https://play.google.com/store/apps/details?id=com.example.schoolcarparking";
	// Use this for initialization
	void Awake () {
		sfxObj = GameObject.FindGameObjectWithTag ("sfx");
	}
	
	void OnClick(){
		// The tagged object found in Awake only gates the call; the sound itself goes through the
		// static SFXManager instance.
		if (sfxObj) {
			SFXManager.instance.PlayButton();
		}

		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		// Intent setters return the intent itself, which is why each Call is typed
		// AndroidJavaObject.
		intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
		// UnityPlayer and its current activity exist only in an Android player build, so sharing
		// works only there.
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
		currentActivity.Call ("startActivity", intentObject);		
	}
}
