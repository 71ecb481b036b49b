/*
 * Plays sound effects through the AudioSource on this object, which is exposed as a static
 * instance that survives scene loads. Wake loads a saved volume into myVol, and each play method
 * reapplies it before playing. A play method stays silent unless the saved sound-state preference
 * is 1, which is also its default.
 */
using UnityEngine;

public class SFXManager : MonoBehaviour {

	public static SFXManager instance;

	public AudioClip buttonClip;
	public AudioClip genPowerUpClip;
	public AudioClip coinsClip;
	public AudioClip clockPartClip;
	public AudioClip powerSourceClip;
	public AudioClip voiceYAIHaveComeClip;
	public AudioClip voiceOAIHaveComeClip;

	float myVol = 1;

	// Use this for initialization
	void Awake () {
		// Only the first SFXManager to wake sets instance; later ones still load their volume.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (this);
		}

		// Falls back to full volume 1 when no volume has been saved.
		myVol = PlayerPrefs.GetFloat ("PREFS_SFX_VOL", 1);
		SetVolume (myVol);
	}

	public void StopSound(){
		GetComponent<AudioSource>().Stop();
	}

	public void ContinueSound(){
		GetComponent<AudioSource>().Play ();
	}

	/// <summary>
	/// Stores the level in myVol so later play calls restore it.
	/// </summary>
	public void SetVolume(float vol){
		GetComponent<AudioSource>().volume = vol;
		myVol = vol;
	}
	
	public void PlayButton(){
		// Setting a new clip and calling Play cuts off the current sound; clearing loop makes the
		// effect play once.
		if (PlayerPrefs.GetInt (GameData.PREFS_SOUND_STATE, 1) == 1) {
			GetComponent<AudioSource>().clip = buttonClip;
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource>().volume = myVol;
			GetComponent<AudioSource>().Play();
		}
	}

	public void PlayOAIHaveCome(){
		if (PlayerPrefs.GetInt (GameData.PREFS_SOUND_STATE, 1) == 1) {
			GetComponent<AudioSource>().clip = voiceOAIHaveComeClip;
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource>().volume = myVol;
			GetComponent<AudioSource>().Play();
		}
	}

	public void PlayYAIHaveCome(){
		if (PlayerPrefs.GetInt (GameData.PREFS_SOUND_STATE, 1) == 1) {
			GetComponent<AudioSource>().clip = voiceYAIHaveComeClip;
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource>().volume = myVol;
			GetComponent<AudioSource>().Play();
		}
	}

	public void PlayGenPowerup(){
		if (PlayerPrefs.GetInt (GameData.PREFS_SOUND_STATE, 1) == 1) {
			GetComponent<AudioSource>().clip = genPowerUpClip;
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource>().volume = myVol;
			GetComponent<AudioSource>().Play();
		}
	}

	public void PlayClockPartClip(){
		if (PlayerPrefs.GetInt (GameData.PREFS_SOUND_STATE, 1) == 1) {
			GetComponent<AudioSource>().clip = clockPartClip;
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource>().volume = myVol;
			GetComponent<AudioSource>().Play();
		}
	}

	public void PlayPowerSourceClip(){
		if (PlayerPrefs.GetInt (GameData.PREFS_SOUND_STATE, 1) == 1) {
			GetComponent<AudioSource>().clip = powerSourceClip;
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource>().volume = myVol;
			GetComponent<AudioSource>().Play();
		}
	}

	public void PlayCoinsSound(){
		if (PlayerPrefs.GetInt (GameData.PREFS_SOUND_STATE, 1) == 1) {
			GetComponent<AudioSource>().volume = myVol;
			// PlayOneShot layers the coin clip over the current sound instead of replacing the
			// clip, so quick pickups can overlap.
			GetComponent<AudioSource>().PlayOneShot(coinsClip);
		}
	}

}
