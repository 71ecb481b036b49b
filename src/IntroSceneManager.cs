/*
 * Runs the home scene. On start it either plays a scripted intro for the saved avatar or goes
 * straight to the home panel, and it then drives the menu panels, avatar choice, volume sliders
 * and level loading. Start caches the sound, music and ad helpers by tag, and calls into their
 * static instances are skipped when a tagged object is absent. The intro runs as one of two
 * coroutines, and a tap in Update cuts it short by stopping that coroutine and jumping the camera
 * and home panel to their end states. LoadScene saves the avatar and marks the intro as seen, so
 * later visits skip it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;

public class IntroSceneManager : MonoBehaviour {

	/// <summary>
	/// A saved 1 under this key means mission 1 is complete; it decides which mission LoadScene
	/// opens and whether avatar 2 may run.
	/// </summary>
	private const string CLOCK_PARTS_COLLECTED_PLAYER_PREF = "clock_parts_collected";

	public GameObject ManiSet, SethuSet, OldAthreya, YoungAthreya;
	public GameObject[] avatarLocks;
	
	public GameObject introCamera;
	Animator introCamAnimator;
	Animator youngAthreyaAnimator;
	Animator oldAthreyaAnimator;
	
	public GameObject PanelHome;
	Animator panelHomeAnimator;

	GameObject sfxObj;
	GameObject bgmObj;

	private Vector3 initPosOA;
	private Vector3 initPosYA;
	private Quaternion initRotOA;
	private Quaternion initRotYA;

	/// <summary>
	/// A value of 1 selects the first set and the old-character intro, and 2 selects the second. In
	/// Init, any other value skips both branches and leaves the home panel hidden.
	/// </summary>
	private int avatarId = 1;

	public GameObject buttonRun;
	public GameObject sethuUnlockNotice;

	private Vector3 initPosMani;
	private Vector3 initPosSethu;

	[SerializeField] private LevelLoader levelLoader;
	[SerializeField] private Sprite aathrayaYoung;
	[SerializeField] private Sprite aathrayaOld;

	public GameObject PanelSettings;
	public GameObject PanelRateUs;
	public GameObject PanelExit;
	public GameObject PanelCredits;

	private bool mission1Complete;

	private bool isIntroAnimReq;

	[SerializeField] private StoreController storeController;

	void Start () {

		// These tag lookups only tell whether each helper exists; the calls themselves still go
		// through the static instances.
		admObj = GameObject.FindGameObjectWithTag ("adm"); 
		sfxObj = GameObject.FindGameObjectWithTag ("sfx");
		bgmObj = GameObject.FindGameObjectWithTag ("bgm");

		// Start poses are captured before any coroutine runs, so every intro, including one
		// replayed by ShowAnimInit, begins from them.
		initPosOA = OldAthreya.transform.position;
		initPosYA = YoungAthreya.transform.position;
		initRotOA = OldAthreya.transform.rotation;
		initRotYA = YoungAthreya.transform.rotation;

		avatarId = PlayerPrefs.GetInt (GameData.PREFS_CUR_SELECTED_AVATAR, 1);
		playCount = PlayerPrefs.GetInt (GameData.PREFS_PLAYED_CNT, 0);
		// Init must come after avatarId is read, since it picks the set and the intro from it.
		Init ();
		CheckUnlockedItems ();
		mission1Complete = PlayerPrefs.GetInt (CLOCK_PARTS_COLLECTED_PLAYER_PREF, 0) == 1;
		sethuUnlockNotice.SetActive (false);

		// The sliders start at the saved volumes, or at 1 when nothing is saved.
		sfxVolumeSlider.value = PlayerPrefs.GetFloat ("PREFS_SFX_VOL", 1);
		bgmVolumeSlider.value = PlayerPrefs.GetFloat ("PREFS_BGM_VOL", 1);

        // Registers StoreClosed so that closing the store brings the home panel back.
        storeController.NotifyStoreEvents(StoreController.StoreEvents.Closed, StoreClosed);
	}

	void Update(){
		// GetKey stays true on every frame the key is held, but after the first frame the home
		// panel is already hidden, so the swap to the exit panel happens once.
		if (Input.GetKey (KeyCode.Escape)) {
			if(PanelHome.activeSelf){
				PanelHome.SetActive(false);
				PanelExit.SetActive(true);
			}
		}

		//detect touch
		if(Input.touches.Length > 0 || Input.GetMouseButtonDown(0)){
			// playingAnim is true only from the end of an intro's first wait until the intro ends.
			// Taps before that, such as in the first 0.7 s of the old-character intro, do nothing.
			if(playingAnim){
				playingAnim = false;
				// The coroutine to stop is chosen from avatarId, which must still hold the value
				// the intro started with.
				if(avatarId == 1){
					StopCoroutine(oldAthreyaCouroutine);
				}else if(avatarId == 2){
					StopCoroutine(youngAthreyaCoroutine);
				}

				if (sfxObj) {
					SFXManager.instance.StopSound ();
				}

				introCamAnimator = introCamera.GetComponent<Animator>();
				youngAthreyaAnimator = YoungAthreya.GetComponent<Animator>();
				oldAthreyaAnimator = OldAthreya.GetComponent<Animator>();
				panelHomeAnimator = PanelHome.GetComponent<Animator>();

				introCamAnimator.CrossFade(avatarId == 1 ? "mani_intro" : "sethu_intro",0.1f);
				// At 5x speed the camera reaches the closing pose quickly; a 1.5 s crossfade
				// segment takes about 0.3 s.
				introCamAnimator.speed = 5.0f;
				
				PanelHome.SetActive(true);
				panelHomeAnimator.speed = 100;
				panelHomeAnimator.enabled = true;
				panelHomeAnimator.Play("panel_home_intro");
				panelHomeAnimator.speed = 1;
				
				youngAthreyaAnimator.Stop();
				oldAthreyaAnimator.Stop();

				if (bgmObj) {
					BGMManager.instance.PlayHomeLoop(); 
				}
			}
		}
	}//update

	/// <summary>
	/// Replays the intro on demand. It resets the same state as Init but always starts a coroutine,
	/// and it stops the music first; the coroutine restarts the music at its end.
	/// </summary>
	public void ShowAnimInit(){

		PanelHome.SetActive (false);
		YoungAthreya.SetActive(false);
		OldAthreya.SetActive(false);

		//pause music
		if (bgmObj) {
			BGMManager.instance.StopMusic (); 
		}
		
		//set intro stuff
		introCamAnimator = introCamera.GetComponent<Animator>();
		youngAthreyaAnimator = YoungAthreya.GetComponent<Animator>();
		oldAthreyaAnimator = OldAthreya.GetComponent<Animator>();
		panelHomeAnimator = PanelHome.GetComponent<Animator>();
		
		panelHomeAnimator.speed = 0;
		panelHomeAnimator.enabled = false;
		// The camera animator is switched back on here because Init's no-intro path turns it off.
		introCamera.GetComponent<Animator>().enabled = true;
		introCamAnimator.speed = 0;
		youngAthreyaAnimator.speed = 0;
		oldAthreyaAnimator.speed = 0;
		
		//play young or old
		if(avatarId == 1){
			ManiSet.SetActive(true);
			SethuSet.SetActive(false);
			oldAthreyaCouroutine = StartCoroutine(InitOldAthreyaAnim());
		}else if(avatarId == 2){
			ManiSet.SetActive(false);
			SethuSet.SetActive(true);
			youngAthreyaCoroutine = StartCoroutine(InitYoungAthreyaAnim());
		}
	}


	/// <summary>
	/// Shared by Update and the coroutines, which all run on the main thread; it is true only while
	/// an intro can be skipped.
	/// </summary>
	private volatile bool playingAnim;

	//////////////////init//////////////////

	public void Init () {

		// PREFS_PLAY_INTRO becomes 1 once LoadScene has run, so the full intro plays only on
		// visits before the first level load.
		int playIntro = PlayerPrefs.GetInt ("PREFS_PLAY_INTRO", 0);
		if (playIntro == 1) {
			isIntroAnimReq = false;
		} else {
			isIntroAnimReq = true;
		}

		//init intro
		PanelHome.SetActive (false);
		YoungAthreya.SetActive(false);
		OldAthreya.SetActive(false);
	
		//set intro stuff
		introCamAnimator = introCamera.GetComponent<Animator>();
		youngAthreyaAnimator = YoungAthreya.GetComponent<Animator>();
		oldAthreyaAnimator = OldAthreya.GetComponent<Animator>();
		panelHomeAnimator = PanelHome.GetComponent<Animator>();
		
		// The home panel animator is frozen and disabled so the panel stays still until an intro
		// reveals it.
		panelHomeAnimator.speed = 0;
		panelHomeAnimator.enabled = false;

		introCamAnimator.speed = 0;
		youngAthreyaAnimator.speed = 0;
		oldAthreyaAnimator.speed = 0;

		//play young or old
		if(avatarId == 1){
			ManiSet.SetActive(true);
			SethuSet.SetActive(false);

			if(isIntroAnimReq){
				oldAthreyaCouroutine = StartCoroutine(InitOldAthreyaAnim());
			}else{
				PanelHome.SetActive(true);
				panelHomeAnimator.enabled = true;
				// With the intro skipped, the panel animator runs at 100x, so its entrance
				// finishes almost at once; a 1 s clip takes 0.01 s.
				panelHomeAnimator.speed = 100;
				introCamera.GetComponent<Animator>().enabled = false;
				if(bgmObj){
					BGMManager.instance.PlayHomeLoop();
				}
			}
		}else if(avatarId == 2){
			ManiSet.SetActive(false);
			SethuSet.SetActive(true);

			if(isIntroAnimReq){
				youngAthreyaCoroutine = StartCoroutine(InitYoungAthreyaAnim());
			}else{
				PanelHome.SetActive(true);
				panelHomeAnimator.enabled = true;
				panelHomeAnimator.speed = 100;
				introCamera.GetComponent<Animator>().enabled = false;
				if(bgmObj){
					BGMManager.instance.PlayHomeLoop();
				}
			}

		}
	}

	private void CheckUnlockedItems(){
		PlayerPrefs.SetInt (GameData.PREFS_IS_AVATAR2_UNLOCKED, 1);

		int isUnlocked = PlayerPrefs.GetInt (GameData.PREFS_IS_AVATAR2_UNLOCKED, 0);
		if(isUnlocked == 1){
			avatarLocks[0].SetActive(false);
		}else{
			avatarLocks[0].SetActive(true);
		}
	}

	private Coroutine oldAthreyaCouroutine;
	private Coroutine youngAthreyaCoroutine;

	/// <summary>
	/// Timeline: a 0.2 s wait, a 0.5 s camera lead-in, 6 s of talk and a 1.5 s crossfade, so about
	/// 8.2 s pass before the home panel appears.
	/// </summary>
	private IEnumerator InitYoungAthreyaAnim(){

		YoungAthreya.SetActive(true);
		YoungAthreya.transform.position = initPosYA;
		YoungAthreya.transform.rotation = initRotYA;
		
		//wait for a while
		yield return new WaitForSeconds (0.2f);

		playingAnim = true;

		//play intro part 1
		introCamAnimator.speed = 1;
		introCamAnimator.Play ("young_athreya_intro");
		
		yield return new WaitForSeconds (0.5f);
		
		//switch everything back on
		youngAthreyaAnimator.Play ("ya_talk");
		youngAthreyaAnimator.speed = 1;
		if(sfxObj){
			SFXManager.instance.PlayYAIHaveCome();
		}

		yield return new WaitForSeconds (6.0f);

		introCamAnimator.CrossFade("sethu_intro",0.1f);
		yield return new WaitForSeconds (1.5f);
		
		// Music starts only after the intro ends; when a tap skips the intro, Update starts it
		// instead.
		if(bgmObj){
			BGMManager.instance.PlayHomeLoop();
		}

		PanelHome.SetActive (true);

		panelHomeAnimator.enabled = true;
		panelHomeAnimator.Play( "panel_home_intro");
		panelHomeAnimator.speed = 1;

		// Cleared before ShowAd, so a tap while the ad shows no longer tries to stop this finished
		// coroutine.
		playingAnim = false;

		ShowAd ();
	}

	/// <summary>
	/// Timeline: 0.7 + 0.75 + 7 + 1.5 = 9.95 s until the home panel shows.
	/// </summary>
	private IEnumerator InitOldAthreyaAnim(){
		
		OldAthreya.SetActive(true);
		OldAthreya.transform.position = initPosOA;
		OldAthreya.transform.rotation = initRotOA;
		
		yield return new WaitForSeconds (0.7f);

		playingAnim = true;

		//play intro part 1
		introCamAnimator.speed = 1;
		introCamAnimator.Play ("old_athreya_intro");
		
		yield return new WaitForSeconds (0.75f);
		
		//switch everything back on
		oldAthreyaAnimator.Play ("oa_talk");
		oldAthreyaAnimator.speed = 1;
		if(sfxObj){
			SFXManager.instance.PlayOAIHaveCome();
		}

		yield return new WaitForSeconds (7f);
		
		introCamAnimator.CrossFade("mani_intro",0.1f);
		yield return new WaitForSeconds (1.5f);
		
		if(bgmObj){
			BGMManager.instance.PlayHomeLoop();
		}

		PanelHome.SetActive (true);

		panelHomeAnimator.enabled = true;
		panelHomeAnimator.speed = 1;
		panelHomeAnimator.Play( "panel_home_intro");

		playingAnim = false;

		ShowAd ();
	}

	int playCount;
	
	GameObject admObj;

	/// <summary>
	/// Ads are considered only after more than 3 saved plays. Random.Range(0,10) returns 0 to 9,
	/// and 5 of those values exceed 4, so about half of those intros end with an interstitial
	/// request, which AdManagerScript may still skip.
	/// </summary>
	private void ShowAd(){
		if (admObj) {
			if(playCount > 3){
				if(Random.Range(0,10) > 4){
					AdManagerScript.instance.ShowAdmobInterstitialAd();
				}
			}
		}
	}
	
	public void LoadScene(string sceneName){
		// Saving the avatar and PREFS_PLAY_INTRO here means the next home visit restores this
		// avatar and skips the intro.
		PlayerPrefs.SetInt (GameData.PREFS_CUR_SELECTED_AVATAR, avatarId);
		PlayerPrefs.SetInt ("PREFS_PLAY_INTRO", 1);

		if (avatarId == 1) {
			levelLoader.SetLoadImage(aathrayaOld);
		} else {
			levelLoader.SetLoadImage(aathrayaYoung);
		}

		// SwitchToAvatar hides the run button for avatar 2 until this flag is set.
		if(!mission1Complete){
			levelLoader.LoadLevel(Level.Mission_1, true);
		}else{
			levelLoader.LoadLevel(Level.Mission_2, true);
		}
	}
	
	public void SwitchToAvatar(int avId){
		avatarId = avId;

		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}

		// Avatar 2 can be chosen before mission 1 is complete, but then the unlock notice replaces
		// the run button; the choice is still kept in avatarId.
		if (avatarId == 2 && !mission1Complete) {
			Debug.Log ("Sethuraman");
			buttonRun.SetActive (false);
			sethuUnlockNotice.SetActive (true);
		} else {
			buttonRun.SetActive (true);
			sethuUnlockNotice.SetActive (false);
		}
		
		if(avId == 1){
			ManiSet.SetActive(true);
			SethuSet.SetActive(false);
		}else if(avId == 2){
			ManiSet.SetActive(false);
			SethuSet.SetActive(true);
		}
	}

	public void CloseRateUsScreen() { 
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		PanelRateUs.SetActive (false);
		PanelHome.SetActive (true);
	}

	public void CloseExitScreen() { 
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		PanelExit.SetActive (false);
		PanelHome.SetActive (true);
	}

	public void OpenSettingsScreen() { 
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		PanelSettings.SetActive (true);
		PanelHome.SetActive (false);
	}

	public void OpenCreditsScreen() { 
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		PanelCredits.SetActive (true);
		PanelSettings.SetActive (false);
	}
	
	public void CloseCreditsScreen() { 
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		PanelCredits.SetActive (false);
		PanelSettings.SetActive (true);
	}

	public void CloseSettingsScreen() { 
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		PanelSettings.SetActive (false);
		PanelHome.SetActive (true);
	}

	public void ExitGame() { 
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		Application.Quit ();
	}

	public void OnStoreButtonPressed() {
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		PanelHome.SetActive (false);
		storeController.Show(true);
	}

	/// <summary>
	/// Besides showing the panel again, this replays the home entrance animation at normal speed.
	/// </summary>
	void StoreClosed() {
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		PanelHome.SetActive (true);
		panelHomeAnimator.enabled = true;
		panelHomeAnimator.Play( "panel_home_intro");
		panelHomeAnimator.speed = 1;
	}

	// new google plugin calls
	public void ShowLB () {
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		// Leaderboards and achievements open only when the user is signed in; otherwise the button
		// only plays its click.
		if (GoogleGPGS.Instance ().IsUserLoggedIn ()) {
			GoogleGPGS.Instance().ShowAllLeaderboards();
		}
	}
	public void ShowACH () {
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		if (GoogleGPGS.Instance ().IsUserLoggedIn ()) {
			GoogleGPGS.Instance().ShowAchievements();
		}
	}

	public Slider sfxVolumeSlider;
	public Slider bgmVolumeSlider;

	public void SFXVolumeChange(){
		if (sfxObj) {
			SFXManager.instance.SetVolume (sfxVolumeSlider.value);
		}
		// The value is saved even when no sound helper exists, so the next Start sets the slider
		// from it.
		PlayerPrefs.SetFloat ("PREFS_SFX_VOL", sfxVolumeSlider.value);
	}
	
	public void BGMVolumeChange(){
		if(bgmObj){
			BGMManager.instance.SetVolume(bgmVolumeSlider.value);
		}
		// BGMManager reads this same key in Awake, so the volume carries over to the next launch.
		PlayerPrefs.SetFloat ("PREFS_BGM_VOL", bgmVolumeSlider.value);
	}

	public void OpenURLLink(string url){
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		Application.OpenURL (url);
	}
	
	public void Feedback(){
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		// The subject line carries GameData.gamename, and the body is left empty.
		Application.OpenURL ("mailto:feedback@studio.example?subject=" + GameData.gamename + ": Feedback&body=");
		PanelRateUs.SetActive (false);
		PanelHome.SetActive (true);
	}
	
	public void RateUs(){
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		Application.OpenURL (GameData.androidRatingURL);
		// Rated is stored as 1 as soon as the store page opens, whether or not a rating is left.
		PlayerPrefs.SetInt (GameData.PREFS_IS_RATED,1);
		PanelRateUs.SetActive (false);
		PanelHome.SetActive (true);
	}
}
