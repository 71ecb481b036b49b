/*
 * Plays background music through one AudioSource on this object, kept across scenes as a static
 * instance. Each Play method first checks the saved music-on flag, then sets the clip, loop mode
 * and stored volume before playing. The volume comes from the same PREFS_BGM_VOL key that the
 * intro scene's settings slider writes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BGMManager : MonoBehaviour {

	public static BGMManager instance;

	public AudioClip GameintroClip;
	public AudioClip ManiLoop;
	public AudioClip SethuLoop;
	public AudioClip HomeLoop;
	public AudioClip ResultClip;

	/// <summary>
	/// Last volume applied; each Play method reapplies it, and only SetVolume changes it after
	/// Awake.
	/// </summary>
	private float myVol = 1.0f;

	void Awake(){
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (this);
		}
		// This runs on every copy, not only the stored instance, so each copy picks up the saved
		// volume, or 1.0 when none is saved.
		myVol = PlayerPrefs.GetFloat ("PREFS_BGM_VOL", 1.0f);
		SetVolume (myVol);
	}
	
	public void PlayGameIntroOnce(){
		// Music state defaults to 1, so music plays until a 0 is saved under this key.
		if (PlayerPrefs.GetInt (GameData.PREFS_MUSIC_STATE, 1) == 1) {
			GetComponent<AudioSource> ().clip = GameintroClip;
			GetComponent<AudioSource> ().loop = false;
			GetComponent<AudioSource> ().volume = myVol;
			GetComponent<AudioSource> ().Play ();
		}
	}
	public void PlayHomeLoop(){
		if (PlayerPrefs.GetInt (GameData.PREFS_MUSIC_STATE, 1) == 1) {
			GetComponent<AudioSource>().clip = HomeLoop;
			GetComponent<AudioSource>().loop = true;
			GetComponent<AudioSource>().volume = myVol;
			GetComponent<AudioSource>().Play();
		}
	}
	public void PlayManiLoop(){
		if (PlayerPrefs.GetInt (GameData.PREFS_MUSIC_STATE, 1) == 1) {
			GetComponent<AudioSource>().clip = ManiLoop;
			GetComponent<AudioSource>().loop = true;
			GetComponent<AudioSource>().volume = myVol;
			GetComponent<AudioSource>().Play();
		}
	}
	public void PlaySethuLoop(){
		if (PlayerPrefs.GetInt (GameData.PREFS_MUSIC_STATE, 1) == 1) {
			GetComponent<AudioSource>().clip = SethuLoop;
			GetComponent<AudioSource>().loop = true;
			GetComponent<AudioSource>().volume = myVol;
			GetComponent<AudioSource>().Play();
		}
	}
	public void PlayResultClip(){
		if (PlayerPrefs.GetInt (GameData.PREFS_MUSIC_STATE, 1) == 1) {
			GetComponent<AudioSource>().clip = ResultClip;
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource>().volume = myVol;
			GetComponent<AudioSource>().Play();
		}
	}
	/// <summary>
	/// Changes the live source at once but saves nothing; the caller stores the value in
	/// PlayerPrefs.
	/// </summary>
	public void SetVolume(float vol){
		GetComponent<AudioSource> ().volume = vol;
		myVol = vol;
	}
	/// <summary>
	/// Stop and Continue ignore the music-on flag; after Stop, ContinueMusic plays the last
	/// assigned clip from its start.
	/// </summary>
	public void StopMusic(){
		GetComponent<AudioSource> ().Stop ();
	}
	public void ContinueMusic(){
		GetComponent<AudioSource> ().Play ();
	}
	
}
