/*
 * Runs a single play session of a lane-based runner that has two missions. Start loads saved
 * coins, diamonds, clock parts and store upgrades, wires menu and UI callbacks, then sets the
 * shared static state to GameStarted. While that state holds, Update advances score, power-up and
 * shield timers, health and distance milestones. Input methods, obstacle and collectible callbacks
 * and player-state callbacks steer the player, villain, camera, ground speed and time scale. A
 * crash sets GameEnded, which opens the revive menu, and from there revives, video ads, the store
 * or a result menu follow. Pausing turns power-up expiry times into remaining durations and
 * resuming turns them back, so those calls must pair; totals are written to PlayerPrefs when the
 * object is destroyed.
 */
using System;
using UnityEngine;
using VacuumShaders.CurvedWorld;

public class GameController : MonoBehaviour {
	public static string TAG = typeof(GameController).ToString();

	/// <summary>
	/// Seconds added to Time.time to set hinderTime when a Hinder obstacle is hit and the ground
	/// controller does not handle it.
	/// </summary>
	private const float MAX_HINDER_EVATION_TIME = 10f;
	
	/// <summary>
	/// Cap, in seconds of run time, on the value feeding the speed bonus in GroundSpeed; past 120 s
	/// the bonus stops growing.
	/// </summary>
	public const float HIGH_SPEED_MAX_TIME = 120;
	/// <summary>
	/// Ground speed factors for the hover board; UpdateFromStore picks one from the store
	/// selection, and FAST is used until then.
	/// </summary>
	private const float MEDIUM_HOVER_SPEED = 3f;
	private const float FAST_HOVER_SPEED = 4.5f;
	private const float SUPER_FAST_HOVER_SPEED = 7f;
	/// <summary>
	/// Seconds a hover board lasts once SetHoverBoardActive(true) runs; MAX_GLIDER_TIME plays the
	/// same role for the glider.
	/// </summary>
	public const float MAX_HOVER_TIME = 6f;
	
	private const float MEDIUM_GLIDER_SPEED = 3f;
	private const float FAST_GLIDER_SPEED = 5f;
	private const float SUPER_FAST_GLIDER_SPEED = 7f;

	public const float MAX_GLIDER_TIME = 6f;
	
	/// <summary>
	/// Charge needed to time travel. The battery starts at 2, and each battery pickup or
	/// power-booster unit adds 1.
	/// </summary>
	public const int MAX_BATTERY_VALUE = 10;
	private const int BATTERY_CHARGE_VALUE = 1;
	
	/// <summary>
	/// A shield lasts 8 s, and Update starts blinking it once fewer than 5 s remain, that is 3 s
	/// after pickup.
	/// </summary>
	private const float MAX_SHIELD_ACTIVE_TIME = 8f;
	
	/// <summary>
	/// The revive price is diamondRevivalCount times this. With the count starting at 1 and rising
	/// after each paid revive, successive revives cost 1, 2, 3 diamonds.
	/// </summary>
	private const int MAX_DIAMONDS_PER_REVIVAL = 1;
	/// <summary>
	/// Coins charged for each single unit of battery bought through the power booster.
	/// </summary>
	private const int MAX_COINS_PER_POWER_BOOSTER = 250;

	private const float TIME_TRAVEL_START_TIME = 0.5f;
	/// <summary>
	/// Number of clock parts that completes the collection and triggers ClockPartsCollected.
	/// </summary>
	public const int CLOCK_PARTS = 24;

	/// <summary>
	/// PlayerPrefs key for the best score, read by LoadCollectedItems and by the leaderboard
	/// submissions in Start and SaveCollectedItems.
	/// </summary>
	private const string HIGHSCORE_PLAYER_PREF = "highscore";
	private const string PLAY_COUNT_PLAYER_PREF = "play_count";

	private const string HIGH_SCORE_PLAYER_PREF = "high_score";
	private const string DIAMONDS_PLAYER_PREF = "diamonds";
	private const string COINS_PLAYER_PREF = "coins";
	private const string CLOCK_PARTS_INDEX_PLAYER_PREF = "clock_parts_index";
	private const string CLOCK_PARTS_COLLECTED_PLAYER_PREF = "clock_parts_collected";
	private const string MISSION_1_TUTORIAL_PLAYER_PREF = "mission_1_tutorial";
	private const string MISSION_2_TUTORIAL_PLAYER_PREF = "mission_2_tutorial";

	/// <summary>
	/// Seconds it takes full Mission 2 health to drain to zero: health falls by 1/240 per second.
	/// The store's stamina booster raises it to 480.
	/// </summary>
	private const float MAX_HEALTH_DECREMENT_FACTOR = 240;
	/// <summary>
	/// Animator bool parameter that shows and hides the watch-fixing animation.
	/// </summary>
	private const string FIX_WATCH_SHOW = "show";

	/// <summary>
	/// Distance interval, in metres, at which Update shows a distance notice.
	/// </summary>
	private const int SHOW_MESSAGE_PER_DISTANCE = 500;
    /// <summary>
    /// When ticked in the inspector, the obstacle enter and exit callbacks return at once, so no
    /// collision can end the run.
    /// </summary>
    [SerializeField]
    bool disableObstacles;

	/// <summary>
	/// Number of times this scene has started, counted across sessions through PlayerPrefs in
	/// Start.
	/// </summary>
	int playCount;
	[SerializeField]
	PlayerController playerController;

	[SerializeField]
	GroundController groundController;
	
	[SerializeField]
	CameraController cameraController;

	VillainController villainController;

	bool missionComplete;

	float groundSpeed;
	/// <summary>
	/// Per-frame ground movement, recomputed on each read. With groundNormalSpeed set, only the
	/// base speed applies; otherwise the hover or glider speed applies, or the base speed plus a
	/// time bonus. Example at 60 fps (deltaTime about 0.0167): 2 × 0.0167 × 10 ≈ 0.33, and after
	/// 100 s of run time the bonus adds 100 × 0.0015 = 0.15, giving about 0.48. The bonus is not
	/// scaled by deltaTime.
	/// </summary>
	public float GroundSpeed{
		get{
			if(groundNormalSpeed){
				groundSpeed = startGroundSpeed * Time.deltaTime * 10f;
			} else {
				// timeExpired is refreshed only in this branch and capped at HIGH_SPEED_MAX_TIME,
				// so the bonus peaks at 120 × 0.0015 = 0.18.
				timeExpired = Mathf.Clamp(Time.time - startTime, 0f, HIGH_SPEED_MAX_TIME);
				if(hoverBoard){
					groundSpeed = hoverSpeed * Time.deltaTime * 10f;
				} else if(glider){
					groundSpeed = gliderSpeed * Time.deltaTime * 10f;
				} else {
					groundSpeed = startGroundSpeed * Time.deltaTime  * 10f + (timeExpired * 0.0015f);
				}
			}
			return groundSpeed;
		}
	}

	float startGroundSpeed = 2f;
	/// <summary>
	/// Mission 2 scoring: 5 points per second of active play, 10 per coin and 100 per diamond.
	/// </summary>
	int pointsPerSecond = 5;		int coinPoints = 10;		int diamondPoints = 100;

	/// <summary>
	/// Set in Start; GroundSpeed measures run time from it.
	/// </summary>
	float startTime;
	float timeExpired;

	MissionController.Missions mission;
	public MissionController.Missions Mission{
		get { return mission; }
		set { mission = value; }
	}

	/// <summary>
	/// True while a slowed move plays (a hand-over-block jump or catching the hover board). During
	/// that time GroundSpeed ignores power-up speeds and the time bonus.
	/// </summary>
	bool groundNormalSpeed;
	
	[SerializeField]
	PlayerBounds playerBounds;
	
	[SerializeField]
	UIController uiController;

	[SerializeField]
	LevelLoader levelLoader;
	
	[SerializeField]
	GamePlayUI gamePlayUI;
	
	[SerializeField]
	GameOverMenu gameOverMenu;
	
	[SerializeField]
	GamePauseMenu gamePauseMenu;
	
	[SerializeField]
	RevivalMenu reviveMenu;

	[SerializeField]
	ClockPartsMenu clockPartsMenu;

	[SerializeField]
	ClockPartsCollectionMenu clockPartsCollectionMenu;

	[SerializeField]
	MissionCompleteMenu missionCompleteMenu;

	float score;
	float highScore;

	/// <summary>
	/// Totals kept across runs: loaded from PlayerPrefs, spent on revives and boosters, and saved
	/// in SaveCollectedItems.
	/// </summary>
	int coins;
	int diamonds;

	/// <summary>
	/// Counts for this run only, shown on the result menus.
	/// </summary>
	int coinsCollected;
	int diamondsCollected;

	float hinderTime;

	bool watchFixed;
	/// <summary>
	/// Set while a rewarded video is requested. PlayerNotRevived returns early while it is true,
	/// and VideoWatched clears it.
	/// </summary>
	public bool watchVideo;

	ObstacleAction.ObstacleActionType obstacleAction;

	/// <summary>
	/// Static, so it is shared by every instance. Update and all swipe handlers act only in
	/// GameStarted.
	/// </summary>
	public static GameState gameState;

	// Power Ups
	float hoverTime;
	/// <summary>
	/// hoverTime and gliderTime hold absolute Time.time expiry moments while running, but hold
	/// remaining seconds while paused.
	/// </summary>
	float gliderTime;
	
	/// <summary>
	/// Time-travel charge from 0 to MAX_BATTERY_VALUE. It starts at 2 and is reset to 2 after each
	/// time travel and when the Mission 2 tutorial finishes.
	/// </summary>
	int battery = 2;

	bool hoverBoard;
	bool glider;

	float hoverSpeed = FAST_HOVER_SPEED;
	float gliderSpeed = FAST_GLIDER_SPEED;

	/// <summary>
	/// Latches once Update has asked the hover or glider controller to end the power-up. This keeps
	/// the end request and the obstacle-free ground from repeating every frame; activation clears
	/// the latch.
	/// </summary>
	bool notifyHoverGlider;

	bool shield;
	/// <summary>
	/// Uses the same scheme as hoverTime: an absolute expiry moment while running and remaining
	/// seconds while paused.
	/// </summary>
	float shieldExpireTime;

	/// <summary>
	/// Multiplier for the next revive's diamond price; each paid revive raises it by 1.
	/// </summary>
	int diamondRevivalCount = 1;

	/// <summary>
	/// Mission 2 health, running from 1 (full) down to 0, which ends the run. Revives and time
	/// travel refill it to 1.
	/// </summary>
	float playerHealth = 1f;
	float healthDecrementFactor = MAX_HEALTH_DECREMENT_FACTOR;
	
	/// <summary>
	/// Diamonds credited per diamond pickup; this is 2 when the store's diamond doubler is owned.
	/// </summary>
	int diamondValue = 1;
	
	[Header("Particles")]
	[SerializeField]
	GameObject coinCollectParticle;
	
	[Header("Particles")]
	[SerializeField]
	GameObject powerUpCollectParticle;
	
	/// <summary>
	/// True from DoTimeTravel until ExitTimeTravel. It blocks swipes, obstacle hits, pausing and
	/// health drain.
	/// </summary>
	bool timeTravel;
	/// <summary>
	/// Number of time travels this run, added to the leaderboard total in SaveCollectedItems.
	/// </summary>
	int totalTimeTravelled;

	[Header("Mission Controller")]
	[SerializeField]
	MissionController missionController;
	/// <summary>
	/// Clock parts collected so far, loaded from PlayerPrefs and saved at each pickup.
	/// </summary>
	int clockPartsCollectCount;
	[SerializeField]
	Sprite mission2LoadingImage;

	/// <summary>
	/// True during the opening intro or the Mission 2 tunnel intro. Swipes, pausing and health
	/// drain are suspended while it is set.
	/// </summary>
	bool playingIntro;

	[SerializeField]
	Animator fixWatchAnimator;

	[SerializeField]
	TutorialController mission1Tutorial;

	[SerializeField]
	TutorialController mission2Tutorial;

	[SerializeField]
	StoreController storeController;

	[SerializeField]
	PlayerNotice bottomNotice;

	[SerializeField]
	PlayerNotice topNotice;

	/// <summary>
	/// gamePlayIntroTutorial is true inside a gameplay tutorial area, where swipes act only when
	/// they match tutorialAction. tutorial is true while a mission tutorial overlay is showing.
	/// </summary>
	bool gamePlayIntroTutorial;
	bool tutorial;

	TutorialAction.TutorialActionType tutorialAction;

	[SerializeField]
	TutorialController gamePlayIntroTutorialController;
	/// <summary>
	/// Tagged objects looked up in Start. The ad, sound and music singletons are called only when
	/// the matching object was found.
	/// </summary>
	GameObject admObj, sfxObj, bgmObj;

	public int PlayCount{
		get { return playCount; }
	}

	public bool HoverBoard{
		get { return hoverBoard; }
	}

	public bool Glider{
		get { return glider; }
	}

	public int Battery{
		get { return battery; }
	}

	public int ClockPartsCollectCount{
		get { return clockPartsCollectCount; }
	}

	private void Start() {
		// When the player is signed in, re-submits the stored best distance, total distance and
		// total time travelled to the leaderboards.
		if (GoogleGPGS.Instance().IsUserLoggedIn()) {
			long highScore = PlayerPrefs.GetInt(HIGHSCORE_PLAYER_PREF,0);
			GoogleGPGS.Instance().SubmitScore(GoogleGPGSIds.leaderboard_highest_distance_in_m,highScore);

			long totalDistance = PlayerPrefs.GetInt(LeaderBoard.TOTAL_DISTANCE_TRAVELLED_PLAYER_PREF,0);
			GoogleGPGS.Instance().SubmitScore(GoogleGPGSIds.leaderboard_total_distance_in_m,totalDistance);

			long totalTime = PlayerPrefs.GetInt(LeaderBoard.TOTAL_TIME_TRAVELLED_PLAYER_PREF,0);
			GoogleGPGS.Instance().SubmitScore(GoogleGPGSIds.leaderboard_highest_time_for_time_travel_in_s,totalTime);
		}

		admObj = GameObject.FindGameObjectWithTag("adm");
		sfxObj = GameObject.FindGameObjectWithTag("sfx");
		bgmObj = GameObject.FindGameObjectWithTag("bgm");
		// Loads totals and clock parts before anything reads them; UpdateFromStore below re-reads
		// coins and diamonds.
		LoadCollectedItems();
		// SetGameState only stores GameNotStarted, with no side effects. That matters because it
		// runs before playerController is replaced below.
		SetGameState(GameState.GameNotStarted);

		// Counts this scene start as one play and stores the new total.
		playCount = PlayerPrefs.GetInt(PLAY_COUNT_PLAYER_PREF, 0) + 1;
		PlayerPrefs.SetInt(PLAY_COUNT_PLAYER_PREF, playCount);

		startTime = Time.time;

		// The mission controller supplies the active player, replacing the inspector reference,
		// and the villain is taken from that player.
		playerController = missionController.GetPlayerController();
		villainController = playerController.GetVillain();

		villainController.gameObject.SetActive(true);

		// The hover and glider controllers stay disabled until their power-up is collected.
		playerController.GetPlayerHoverController().enabled = false;
		playerController.GetPlayerGliderController().enabled = false;

		gamePlayUI.SetTotalCollectedParts(clockPartsCollectCount);

		// Maps each menu button and UI event to its handler in this class. Pause Continue and the
		// clock parts menu's Continue both lead to GameContinued.
		gamePauseMenu.NotifyEvent(GamePauseMenu.PauseMenuEvent.Continue, GameContinued);
		gamePauseMenu.NotifyEvent(GamePauseMenu.PauseMenuEvent.Restart, GameRestarted);
		gamePauseMenu.NotifyEvent(GamePauseMenu.PauseMenuEvent.EndGame, GameEnded);

		gamePlayUI.NotifyEvent(GamePlayUI.GamePlayUIEvent.Pause, GamePaused);
		gamePlayUI.NotifyEvent(GamePlayUI.GamePlayUIEvent.TimeTravel, DoTimeTravel);
		gamePlayUI.NotifyEvent(GamePlayUI.GamePlayUIEvent.ClockParts, ClockPartsPressed);
		gamePlayUI.NotifyEvent(GamePlayUI.GamePlayUIEvent.PowerBooster, PowerBoosterPressed);

		gameOverMenu.NotifyEvent(GameOverMenu.GameOverMenuEvent.RunAgain, PlayAgain);
		gameOverMenu.NotifyEvent(GameOverMenu.GameOverMenuEvent.Home, ShowHome);

		clockPartsCollectionMenu.NotifyEvent(ClockPartsCollectionMenu.ClockPartsCollectionMenuEvent.RunAgain, PlayAgain);
		clockPartsCollectionMenu.NotifyEvent(ClockPartsCollectionMenu.ClockPartsCollectionMenuEvent.Home, ShowHome);

		reviveMenu.NotifyEvent(RevivalMenu.RevivalMenuEvent.PlayerNotRevived, PlayerNotRevived);
		reviveMenu.NotifyEvent(RevivalMenu.RevivalMenuEvent.Continue, ReviveContinuePressed);
		reviveMenu.NotifyEvent(RevivalMenu.RevivalMenuEvent.Revive, Revive);

		clockPartsMenu.NotifyEvent(ClockPartsMenu.ClockPartsMenuEvent.Continue, GameContinued);
		missionCompleteMenu.NotifyEvent(MissionCompleteMenu.MissionCompleteMenuEvent.MissionComplete, MissionCompleted);

		storeController.NotifyStoreEvents(StoreController.StoreEvents.Opening, StoreOpening);
		storeController.NotifyStoreEvents(StoreController.StoreEvents.Closed, StoreClosed);

		// Applies purchased upgrades before play begins.
		UpdateFromStore();

		// The UI starts hidden; IntroFinished, the tutorial handlers and ExitTimeTravel show it
		// later.
		gamePlayUI.EnableUI(false);
		SetGameState(GameState.GameStarted);
	}

	/// <summary>
	/// Writes the in-memory coin and diamond totals to PlayerPrefs so the store works from current
	/// values; StoreClosed reads them back.
	/// </summary>
	void StoreOpening(){
		PlayerPrefs.SetInt(COINS_PLAYER_PREF, coins);
		PlayerPrefs.SetInt(DIAMONDS_PLAYER_PREF, diamonds);
	}

	/// <summary>
	/// Reloads coin and diamond totals from PlayerPrefs and applies store upgrades; the upgrade
	/// flags only ever switch values on here. For hover and glider, selection 3 picks the
	/// super-fast speed and skin and 2 the fast ones. Any other value keeps the current speed and
	/// skin.
	/// </summary>
	void UpdateFromStore(){
		diamonds = PlayerPrefs.GetInt(DIAMONDS_PLAYER_PREF, 0);
		coins = PlayerPrefs.GetInt(COINS_PLAYER_PREF, 0);

		if(storeController.StaminaBooster){
			healthDecrementFactor = 480;
		}

		if(storeController.DiamondDoubler){
			diamondValue = 2;
		}

		switch(storeController.HoverBoardSelected){
			case 0:
				break;
			case 3:
				hoverSpeed = SUPER_FAST_HOVER_SPEED;
				playerController.SetHoverBoardSkin(CharacterController.HoverBoardSkin.SuperFast);
				break;
			case 2: 
				hoverSpeed = FAST_HOVER_SPEED;
				playerController.SetHoverBoardSkin(CharacterController.HoverBoardSkin.Fast);
				break;
		}

		switch(storeController.GliderSelected){
			case 0:
				break;
			case 3:
				gliderSpeed = SUPER_FAST_GLIDER_SPEED;
				playerController.SetGliderSkin(CharacterController.GliderSkin.SuperFast);
				break;
			case 2: 
				gliderSpeed = FAST_GLIDER_SPEED;
				playerController.SetGliderSkin(CharacterController.GliderSkin.Fast);
				break;
		}
	}

	/// <summary>
	/// The store is opened from ReviveContinuePressed when diamonds fall short. Closing it
	/// therefore refreshes the totals and reopens the revive menu with the new diamond count.
	/// </summary>
	void StoreClosed(){
		UpdateFromStore();
		reviveMenu.SetDimondsCount(diamonds);
		reviveMenu.Show = true;
	}

	/// <summary>
	/// Completion callback of the Mission 1 tutorial, which resumes play. The UI returns only
	/// outside a gameplay tutorial area, and power-ups on the current ground stay off.
	/// </summary>
	void Mission1TutorialCompleted(){
		tutorial = false;
		if(!gamePlayIntroTutorial){
			gamePlayUI.EnableUI(true);
		}

		playerController.Pause(false);
		villainController.Pause(false);
		groundController.GetCurrentGround().EnablePowerUps(false);
		SetGameState(GameState.GameStarted);
	}

	/// <summary>
	/// Resumes play after the Mission 2 tutorial with the booster hidden and the battery reset to
	/// 2, so time travel starts uncharged.
	/// </summary>
	void Mission2TutorialCompleted(){
		tutorial = false;
		gamePlayUI.EnableUI(true);
		gamePlayUI.EnablePowerBooster(false);
		battery = 2;
		gamePlayUI.SetTimeTravelProgress(battery);
		gamePlayUI.SetTimeTravelActive(false);
		playerController.Pause(false);
		villainController.Pause(false);
		groundController.GetCurrentGround().EnablePowerUps(false);
		SetGameState(GameState.GameStarted);
	}

	public void GetEnvironmentProperties(ref EnvironmentController.Environment environment, ref EnvironmentController.DifficultyLevel difficultyLevel, ref bool instantiateInitGround, ref Vector3 startPos) {
		missionController.GetEnvironmentProperties(ref environment, ref difficultyLevel, ref instantiateInitGround, ref startPos);
	}

	private void Update() {
		// Paused, ended, ready and not-started states all return here, so none of the per-frame
		// logic below runs outside active play.
		if (gameState != GameState.GameStarted) {
			if (gameState == GameState.GameEnded && Input.GetKeyDown(KeyCode.Escape)) {
				return;
			}
			
			return;
		}

		// Score grows only in Mission 2; for example, 60 s adds 300 points.
		if (mission == MissionController.Missions.Mission_2) {
			score += Time.deltaTime * pointsPerSecond;
			gamePlayUI.SetScore((int)score);
		}

		// Once the hover time has passed, asks the hover controller to end the ride and requests
		// one obstacle-free ground. The latch makes both happen once per activation.
		if (hoverBoard && Time.time > hoverTime && !notifyHoverGlider) {
			notifyHoverGlider = true;
			groundController.GenerateObstacleFree(1);
			playerController.GetPlayerHoverController().ActivateHoverBoard(false);
		}

		if (glider && Time.time > gliderTime && !notifyHoverGlider) {
			notifyHoverGlider = true;
			groundController.GenerateObstacleFree(1);
			playerController.GetPlayerGliderController().ActivateGlider(false);
		}

		if (shield) {
			if(Time.time > shieldExpireTime){
				shield = false;
				playerController.ShieldActive(false);
			} else {
				// Blinks the shield on every frame of its last 5 s.
				if(Time.time + 5f > shieldExpireTime){
					playerController.BlinkShield();
				}
			}
		}

		// Health drains only in Mission 2, while on foot and outside the intro and time travel. At
		// the default factor of 240, full health reaches 0.4 after 0.6 × 240 = 144 s.
		if(!timeTravel && !hoverBoard && !glider && !playingIntro && mission == MissionController.Missions.Mission_2){
			playerHealth -= Time.deltaTime * (1/healthDecrementFactor);
			gamePlayUI.SetHealthBar(playerHealth);

			// Below 0.4 the power-booster button appears. The cost notice shows only while health
			// is between 0.39 and 0.4 (about 2.4 s at factor 240) and the battery is not full, and
			// Show is called every frame in that window.
			if(playerHealth < 0.4f){
				if(playerHealth <= 0f){
					SetGameState(GameState.GameEnded);
					return;
				} else {
					gamePlayUI.EnablePowerBooster(true);

					if(playerHealth > 0.39f && battery < MAX_BATTERY_VALUE){
						bottomNotice.Show("Note: Using Power Booster to charge will cost you gold coins!", true, 5f);
					}
				}
			}
		}

		// A notice shows whenever the whole-metre distance is an exact multiple of 500 (for
		// example 1500 m), on every frame it stays at that value. The milestone chain tests the
		// highest threshold first and fires at most one per frame. It picks the highest threshold
		// at or below the distance whose pref flag is still 0.
		if(!missionComplete){
			int distance = (int)groundController.Distance;
			if(distance > 1 && distance % SHOW_MESSAGE_PER_DISTANCE == 0){
				topNotice.Show(distance + "m", true, 10f);
				if (distance >= 10000 && PlayerPrefs.GetInt(LeaderBoard.CROSSED_10000_METERS,0)==0) {
					LeaderBoard.Crossed10000Meters();
				} else if (distance >= 5000 && PlayerPrefs.GetInt(LeaderBoard.CROSSED_5000_METERS,0)==0) {
					LeaderBoard.Crossed5000Meters();
				} else if (distance >= 4000 && PlayerPrefs.GetInt(LeaderBoard.CROSSED_4000_METERS,0)==0) {
					LeaderBoard.Crossed4000Meters();
				} else if (distance >= 3000 && PlayerPrefs.GetInt(LeaderBoard.CROSSED_3000_METERS,0)==0) {
					LeaderBoard.Crossed3000Meters();
				} else if (distance >= 2000 && PlayerPrefs.GetInt(LeaderBoard.CROSSED_2000_METERS,0)==0) {
					LeaderBoard.Crossed2000Meters();
				} else if (distance >= 1000 && PlayerPrefs.GetInt(LeaderBoard.CROSSED_1000_METERS,0)==0) {
					LeaderBoard.Crossed1000Meters();
				} else if (distance >= 500 && PlayerPrefs.GetInt(LeaderBoard.CROSSED_500_METERS,0)==0) {
					LeaderBoard.Crossed500Meters();
				}
			}
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			GamePaused();
		}
	}

	public EnvironmentController.Environment EnvironmentDistanceReached(EnvironmentController.Environment oldEnvironment) {
		 return missionController.EnvironmentDistanceReached(oldEnvironment);
	}

	/// <summary>
	/// Stores the state in the shared static and applies side effects. GameEnded restores normal
	/// time scale, disables and resets the player, clears power-up and shield flags, fills in the
	/// revive price and diamond count, and opens the revive menu. GameReady and GameStarted
	/// re-enable the player; other states are only stored.
	/// </summary>
	void SetGameState(GameState gameState) {
		GameController.gameState = gameState;

		if (GameController.gameState == GameState.GameEnded) {
			Time.timeScale = 1f;

			playerController.EnablePlayer(false);
			reviveMenu.SetDimondsNeededToContinue(diamondRevivalCount * MAX_DIAMONDS_PER_REVIVAL);
			reviveMenu.SetDimondsCount(diamonds);

			gamePlayUI.EnableUI(false);

			villainController.Appear(false, true);

			reviveMenu.Show = true;

			groundNormalSpeed = false;
			hoverBoard = false;
			glider = false;
			shield = false;

			playerController.Reset();

			// In Mission 2 the game-over menu's loser flag depends on which character is currently
			// playing.
			if (mission == MissionController.Missions.Mission_1) {
			} else if (mission == MissionController.Missions.Mission_2) {
				if (playerController.CurrentCharacter.GetCharacter() == CharacterController.Character.Mani) {
					gameOverMenu.SetLooser(true);
				} else {
					gameOverMenu.SetLooser(false);
				}
			}
		} else if (GameController.gameState == GameState.GameReady
					|| GameController.gameState == GameState.GameStarted) {
			playerController.EnablePlayer(true);
		}
	}

	/// <summary>
	/// Reloads the current mission's scene with the mission's loading image. Any other mission
	/// value loads nothing.
	/// </summary>
	public void PlayAgain() {
		diamondRevivalCount = 0;
		levelLoader.SetLoadImage(missionController.GetLevelLoaderImage());
		if (mission == MissionController.Missions.Mission_1) {
			levelLoader.LoadLevel(Level.Mission_1, true);
		} else if (mission == MissionController.Missions.Mission_2) {
			levelLoader.LoadLevel(Level.Mission_2, true);
		}
	}

	/// <summary>
	/// The arrow keys route through the swipe handlers, which check the game state again.
	/// </summary>
	public void UpArrowPressed() {
		if (gameState != GameState.GameStarted) {
			return;
		}
		
		SwipeUp();
	}

	public void DownArrowPressed() {
		if (gameState != GameState.GameStarted) {
			return;
		}
		SwipeDown();
	}

	/// <summary>
	/// Jumps the player and villain together. Ignored outside active play and during time travel,
	/// intros and mission completion. Inside a tutorial area only the prompted swipe passes, and it
	/// restarts the ground and the frozen animation before acting. On a hover board or glider the
	/// jump is skipped.
	/// </summary>
	public void SwipeUp() {
		if (gameState != GameState.GameStarted) {
			return;
		}

		if (timeTravel || playingIntro || missionComplete) {
			return;
		}

		if (gamePlayIntroTutorial) {
			if (tutorialAction != TutorialAction.TutorialActionType.SwipeUp) {
				return;
			}

			groundController.MoveGround = true;
			
			gamePlayIntroTutorialController.Hide();
			playerController.CurrentCharacter.GetAnimator().speed = 1f;
		}

		if (!hoverBoard && !glider) {
			playerController.GetPlayerGroundMovementController().Jump();
			villainController.Jump();
		}
	}

	/// <summary>
	/// Uses the same gating as SwipeUp; the slide happens only on foot.
	/// </summary>
	public void SwipeDown() {
		if (gameState != GameState.GameStarted) {
			return;
		}
		
		if (timeTravel || playingIntro || missionComplete) {
			return;
		}

		if (gamePlayIntroTutorial) {
			if (tutorialAction != TutorialAction.TutorialActionType.SwipeDown) {
				return;
			}

			groundController.MoveGround = true;
			
			gamePlayIntroTutorialController.Hide();
			playerController.CurrentCharacter.GetAnimator().speed = 1f;
		}

		if (!hoverBoard && !glider) {
			playerController.GetPlayerGroundMovementController().Slide();
		}
	}

	/// <summary>
	/// Uses the same gating as SwipeUp. Lane changes go to the glider controller while gliding and
	/// to the ground controller on foot, and are ignored on a hover board.
	/// </summary>
	public void SwipeLeft() {
		if (gameState != GameState.GameStarted) {
			return;
		}

		if (timeTravel || playingIntro || missionComplete) {
			return;
		}

		if (gamePlayIntroTutorial) {
			if (tutorialAction != TutorialAction.TutorialActionType.SwipeLeft) {
				return;
			}

			groundController.MoveGround = true;
			
			gamePlayIntroTutorialController.Hide();
			playerController.CurrentCharacter.GetAnimator().speed = 1f;
		}

		if (!hoverBoard) {
			if (glider) {
				playerController.GetPlayerGliderController().LaneChangeLeft();
			}
			else {
				playerController.GetPlayerGroundMovementController().LaneChangeLeft();
			}
		}
	}

	/// <summary>
	/// Mirror of SwipeLeft for the right lane.
	/// </summary>
	public void SwipeRight() {
		if (gameState != GameState.GameStarted) {
			return;
		}
		
		if (timeTravel || playingIntro || missionComplete) {
			return;
		}

		if (gamePlayIntroTutorial) {
			if (tutorialAction != TutorialAction.TutorialActionType.SwipeRight) {
				return;
			}

			groundController.MoveGround = true;
			
			gamePlayIntroTutorialController.Hide();
			playerController.CurrentCharacter.GetAnimator().speed = 1f;
		}

		if (!hoverBoard) {
			if (glider) {
				playerController.GetPlayerGliderController().LaneChangeRight();
			}
			else {
				playerController.GetPlayerGroundMovementController().LaneChangeRight();
			}
		}
	}

	/// <summary>
	/// Applies a pickup. During a hover or glide only coins count, so other items touched then are
	/// lost. A battery adds one charge and enables time travel at 10. A shield runs 8 s from now. A
	/// clock part is saved at once, and reaching 24 completes the mission.
	/// </summary>
	public void PlayerHitCollectible(Collectible.CollectibleType collectibleType) {
		if ((hoverBoard || glider) && collectibleType != Collectible.CollectibleType.Coin) {
			return;
		}
		
		switch (collectibleType) {
			case Collectible.CollectibleType.Coin:
				score +=  coinPoints;
				coinsCollected+= 1;
				coins += 1;

				gamePlayUI.SetCoins(coinsCollected);

				if (!hoverBoard || glider) {
					PlayCoinCollectAnimation(coinCollectParticle);
				}

				break;
				
			case Collectible.CollectibleType.Diamond:
				score +=  diamondPoints;
				// With the doubler, each diamond adds 2 to both this run's count and the total.
				diamondsCollected += diamondValue;
				diamonds += diamondValue;

				PlayCoinCollectAnimation(powerUpCollectParticle);
				break;

			case Collectible.CollectibleType.HoverBoard:
				Ground.EnableAllPowerUps(false);
				ActivateHoverBoard();
				break;
				
			case Collectible.CollectibleType.Battery:
				PlayCoinCollectAnimation(powerUpCollectParticle);
				battery++;
				gamePlayUI.SetTimeTravelProgress(battery);
				if(battery >= MAX_BATTERY_VALUE){
					gamePlayUI.SetTimeTravelActive(true);
				}
				break;
				
			case Collectible.CollectibleType.Glider:
				PlayCoinCollectAnimation(powerUpCollectParticle);
				Ground.EnableAllPowerUps(false);
				ActivateGlider();
				break;
				
			case Collectible.CollectibleType.Shield:
				PlayCoinCollectAnimation(powerUpCollectParticle);
				shield = true;
				playerController.ShieldActive(true);
				shieldExpireTime = Time.time + MAX_SHIELD_ACTIVE_TIME;
				break;

			case Collectible.CollectibleType.ClockPart:
				PlayCoinCollectAnimation(powerUpCollectParticle);
				clockPartsCollectCount++;
				// Written and saved immediately, so the count is on disk before the run can end.
				PlayerPrefs.SetInt(CLOCK_PARTS_INDEX_PLAYER_PREF, clockPartsCollectCount);
				PlayerPrefs.Save();
				gamePlayUI.SetTotalCollectedParts(clockPartsCollectCount);
				gamePlayUI.AnimateClockPartCollected();

				if (clockPartsCollectCount >= CLOCK_PARTS) {
					ClockPartsCollected();
				}
				break;
		}
	}

	/// <summary>
	/// Finishes the clock-part collection. It flags completion in PlayerPrefs and clears the
	/// Mission 2 intro flag. It then removes all obstacles and power-ups, resets camera and player,
	/// and opens the mission-complete menu. missionComplete then blocks swipes, obstacle hits and
	/// pausing.
	/// </summary>
	void ClockPartsCollected() {

		if (GoogleGPGS.Instance().IsUserLoggedIn()) {
			GoogleGPGS.Instance().UnlockAchievement(GoogleGPGSIds.achievement_level_up_char_d);
		}

		gamePlayUI.EnableUI(false);
		missionComplete = true;
		PlayerPrefs.SetInt(CLOCK_PARTS_COLLECTED_PLAYER_PREF, 1);
		PlayerPrefs.SetInt(Mission2.MISSION2_INTRO_PLAYED_PLAYER_PREF, 0);
		PlayerPrefs.Save();
		gamePlayUI.Flash();
		Ground.EnableAllPowerUps(false);
		Ground.EnableAllObstacles(false);
		cameraController.Reset();
		playerController.Reset();
		missionCompleteMenu.Show = true;
	}

	/// <summary>
	/// Clears obstacles on the current and next ground and hands control to the hover controller.
	/// The expiry timer is set in SetHoverBoardActive, not here.
	/// </summary>
	void ActivateHoverBoard() {
		gamePlayUI.Flash();
		groundController.GetCurrentGround().EnableObstacles(false);
		groundController.GetNextGround().EnableObstacles(false);
		playerController.GetPlayerHoverController().enabled = true;
		playerController.GetPlayerHoverController().ActivateHoverBoard(true);
	}

	void ActivateGlider() {
		gamePlayUI.Flash();
		groundController.GetCurrentGround().EnableObstacles(false);
		groundController.GetNextGround().EnableObstacles(false);
		playerController.GetPlayerGliderController().enabled = true;
		playerController.GetPlayerGliderController().ActivateGlider(true);
	}

	/// <summary>
	/// Switching on disables ground movement, attracts coins to the board's attraction point and
	/// sets expiry 6 s ahead. It also disables animation triggers, hides the villain, hides the
	/// time-travel UI in Mission 2 and drops any shield. Switching off re-enables power-ups,
	/// triggers and that UI and disables the hover controller; the camera follows either way.
	/// </summary>
	public void SetHoverBoardActive(bool active) {
		hoverBoard = active;
		
		playerController.GetPlayerGroundMovementController().enabled = !active;
		Collectible.AttractToPlayer(Collectible.CollectibleType.Coin, playerController.GetPlayerHoverController().CoinAttractionPoint, active);
		
		if (active) {
			notifyHoverGlider = false;
			hoverTime = Time.time + MAX_HOVER_TIME;
			AnimationTrigger.Enable = false;
			villainController.Appear(false, true);

			if (mission == MissionController.Missions.Mission_2) {
				gamePlayUI.EnableTimeTravelUI(false);
			}

			if(shield){
				shield = false;
				playerController.ShieldActive(false);
				shieldExpireTime = 0;
			}
		} else {
			Ground.EnableAllPowerUps(true);
			AnimationTrigger.Enable = true;
			playerController.GetPlayerHoverController().enabled = false;

			if (mission == MissionController.Missions.Mission_2) {
				gamePlayUI.EnableTimeTravelUI(true);
			}
		}
		
		cameraController.HoverFocus(active);
	}

	/// <summary>
	/// Works like SetHoverBoardActive, but coins are attracted to the player's transform and the
	/// camera is left alone. The glider camera focus is driven by PlayerEnterState instead.
	/// </summary>
	public void SetGliderActive(bool active) {
		glider = active;
		
		playerController.GetPlayerGroundMovementController().enabled = !active;
		if (active) {
			gliderTime = Time.time + MAX_GLIDER_TIME;
			AnimationTrigger.Enable = false;
			notifyHoverGlider = false;
			villainController.Appear(false, true);
			Collectible.AttractToPlayer(Collectible.CollectibleType.Coin, playerController.transform, true);

			if (mission == MissionController.Missions.Mission_2) {
				gamePlayUI.EnableTimeTravelUI(false);
			}

			if(shield){
				shield = false;
				playerController.ShieldActive(false);
				shieldExpireTime = 0;
			}
		} else {
			AnimationTrigger.Enable = true;
			Ground.EnableAllPowerUps(true);
			playerController.GetPlayerGliderController().enabled = false;
			Collectible.AttractToPlayer(Collectible.CollectibleType.Coin, playerController.transform, false);
			if (mission == MissionController.Missions.Mission_2) {
				gamePlayUI.EnableTimeTravelUI(true);
			}
		}
	}

	/// <summary>
	/// Resolves hitting an obstacle. It is ignored when obstacles are disabled, during time travel
	/// or after completion, and the hover controller takes it on a board. A shield absorbs
	/// everything except a Pit, which still ends the run. On foot the ground controller gets first
	/// chance; if it declines, a Hinder brings the villain and play goes on, and anything else
	/// shakes the camera and ends the run.
	/// </summary>
	public void PlayerEnterObstacle(Obstacle.ObstacleType obstacleType) {
        if (disableObstacles)
            return;
		if (timeTravel) {
			return;
		}

		if (missionComplete) {
			return;
		}
		
		if (hoverBoard) {
			playerController.GetPlayerHoverController().HandleObstacleEnter(obstacleType);
			return;
		}

		if (shield) {
			if (obstacleType == Obstacle.ObstacleType.Pit) {
				villainController.Appear(false, true);
				SetGameState(GameState.GameEnded);
			}
			return;
		}
		
		if (!playerController.GetPlayerGroundMovementController().HandleObstacleEnter(obstacleType)) {
			
			if (obstacleType == Obstacle.ObstacleType.Hinder) {
				hinderTime = Time.time + MAX_HINDER_EVATION_TIME;
				villainController.Appear(true, false);
				
			} else {
				cameraController.ShakeCamera();
				villainController.Appear(false, true);
				hinderTime = 0;
				SetGameState(GameState.GameEnded);
			}
		}
	}

	/// <summary>
	/// Mirror of PlayerEnterObstacle for leaving an obstacle. An exit the ground controller
	/// declines ends the run unless the obstacle is a Hinder, which is ignored here.
	/// </summary>
	public void PlayerExitObstacle(Obstacle.ObstacleType obstacleType) {
        if (disableObstacles)
            return;

		if (timeTravel) {
			return;
		}

		if (missionComplete) {
			return;
		}

		if (hoverBoard) {
			playerController.GetPlayerHoverController().HandleObstacleExit(obstacleType);
			return;
		}

		if (shield) {
			if (obstacleType == Obstacle.ObstacleType.Pit) {
				villainController.Appear(false, true);
				SetGameState(GameState.GameEnded);
			}
			return;
		}

		if (!playerController.GetPlayerGroundMovementController().HandleObstacleExit(obstacleType)) {
			if (obstacleType != Obstacle.ObstacleType.Hinder) {
				cameraController.ShakeCamera();
				villainController.Appear(false, true);
				SetGameState(GameState.GameEnded);
			}
		}
	}

	/// <summary>
	/// Stores the action so the Slide state handlers can check it later. SlideCameraDown lowers the
	/// camera and hides the villain unless a shield is up. The ground controller receives every
	/// action except on a hover board.
	/// </summary>
	public void PlayerEnterObstacleAction(ObstacleAction.ObstacleActionType obstacleAction, bool animateOnPosition, Transform animationPosition) {
		if (hoverBoard) {
			return;
		}
		
		this.obstacleAction = obstacleAction;

		if (obstacleAction == ObstacleAction.ObstacleActionType.SlideCameraDown && !shield) {
			cameraController.Slide(true);
			villainController.Appear(false, true);
		}
		
		playerController.GetPlayerGroundMovementController().ObstacleActionEnter(obstacleAction, animateOnPosition, animationPosition);
	}

	public void PlayerExitObstacleAction(ObstacleAction.ObstacleActionType obstacleAction) {
		if (hoverBoard) {
			return;
		}
		
		if (obstacleAction == ObstacleAction.ObstacleActionType.SlideCameraDown && !shield) {
			cameraController.Slide(false);
		}

		playerController.GetPlayerGroundMovementController().ObstacleActionExit(obstacleAction);
	}

	public void GroundGenerated(Ground ground) {
		missionController.GroundGenerated(ground);
	}

	public void PlayerEnterState(PlayerGliderController.PlayerState playerState) {
		switch (playerState) {
			case PlayerGliderController.PlayerState.CatchingGlider:
				cameraController.GliderFocus(true);
				break;
			case PlayerGliderController.PlayerState.LeavingGlider:
				cameraController.GliderFocus(false);
				break;
		}
	}

	/// <summary>
	/// Catching the hover board runs at 0.3 time scale with the ground at base speed;
	/// PlayerExitState restores both.
	/// </summary>
	public void PlayerEnterState(PlayerHoverController.PlayerState playerState) {
		switch (playerState) {
			case PlayerHoverController.PlayerState.CatchingHoverBoard:
				cameraController.HoverRotateRight(true);
				groundNormalSpeed = true;
				Time.timeScale = 0.3f;
				break;
		}
	}
	
	public void PlayerExitState(PlayerHoverController.PlayerState playerState) {
		switch (playerState) {
			case PlayerHoverController.PlayerState.CatchingHoverBoard:
				cameraController.HoverRotateRight(false);
				groundNormalSpeed = false;
				Time.timeScale = 1f;
				break;
		}
	}

	public void PlayerEnterState(PlayerGroundMovementController.PlayerState playerState) {
		switch (playerState) {
			case PlayerGroundMovementController.PlayerState.Run:
				cameraController.Slide(false);
				break;
				
			// The camera rotates away from the target lane, the game slows to 0.6 and the ground
			// drops to base speed. PlayerExitState undoes the rotation by repeating the same lane
			// test.
			case PlayerGroundMovementController.PlayerState.JumpHandOverBlock:
				groundNormalSpeed = true;

				if (playerController.GetPlayerGroundMovementController().GetNewLane() == PlayerBounds.Lane.Right) {
					cameraController.RotateLeft(true);
				} else {
					cameraController.RotateRight(true);
				}

				Time.timeScale = 0.6f;
				cameraController.Slide(false);
				villainController.Appear(false, true);
				break;
				
			case PlayerGroundMovementController.PlayerState.JumpSomerSault:
				cameraController.Slide(false);
				break;
				
			case PlayerGroundMovementController.PlayerState.JumpNormal:
				cameraController.Slide(false);
				break;
				
			// With a shield, hover board or glider active, sliding through a SlideCameraDown
			// action keeps the camera raised.
			case PlayerGroundMovementController.PlayerState.Slide:
				if (shield || hoverBoard || glider) {
					if (obstacleAction == ObstacleAction.ObstacleActionType.SlideCameraDown) {
						cameraController.Slide(false);
					}
				}
				break;
		}
	}
	
	public void PlayerExitState(PlayerGroundMovementController.PlayerState playerState) {
		switch (playerState) {
			case PlayerGroundMovementController.PlayerState.JumpHandOverBlock:
				if (playerController.GetPlayerGroundMovementController().GetNewLane() == PlayerBounds.Lane.Right) {
					cameraController.RotateLeft(false);
				} else {
					cameraController.RotateRight(false);
				}
				
				Time.timeScale = 1f;
				groundNormalSpeed = false;
				break;
				
			case PlayerGroundMovementController.PlayerState.Slide:
				if (shield || hoverBoard || glider) {
					if (obstacleAction == ObstacleAction.ObstacleActionType.SlideCameraDown) {
						cameraController.Slide(false);
					}
				}
				break;
		}
	}

	/// <summary>
	/// Spawns the effect 1.55 units above the player along its up vector and plays it at 10× speed.
	/// It is parented to the current ground so it moves with the ground.
	/// </summary>
	public void PlayCoinCollectAnimation(GameObject particleObj) {
		Vector3 particlePosition = playerController.transform.position + playerController.transform.up * 1.55f;
		var particle = Instantiate(particleObj, particlePosition, Quaternion.identity) as GameObject;
		particle.GetComponent<ParticleSystem>().playbackSpeed = 10f;
		particle.transform.SetParent(groundController.GetCurrentGround().transform);
	}

	/// <summary>
	/// Fires on both pause and resume of the application; GamePaused's own checks decide whether to
	/// pause.
	/// </summary>
	void OnApplicationPause(bool paused) {
		GamePaused();
	}

	/// <summary>
	/// Pauses only active play outside intros, tutorials, time travel and completion. Expiry times
	/// become remaining durations: hoverTime 106 at Time.time 102 becomes 4. GameContinued adds the
	/// resume time back, so the ride keeps its 4 s.
	/// </summary>
	public void GamePaused() {
		if (gameState != GameState.GameStarted ||
			playingIntro ||
			gamePlayIntroTutorial ||
			tutorial ||
			timeTravel || 
			missionComplete) {
			return;
		}

		if (hoverBoard) {
			hoverTime -= Time.time;
		}

		if (glider) {
			gliderTime -= Time.time;
		}

		if (shield) {
			shieldExpireTime -= Time.time;
		}

		gamePlayUI.EnableUI(false);

		playerController.Pause(true);
		villainController.Pause(true);
		
		gamePauseMenu.Show = true;
		SetGameState(GameState.GamePaused);
	}

	/// <summary>
	/// Pauses like GamePaused, but without its checks, and opens the clock parts menu. That menu's
	/// Continue calls GameContinued, which restores the timers.
	/// </summary>
	void ClockPartsPressed() {
		if (hoverBoard) {
			hoverTime -= Time.time;
		}

		if (glider) {
			gliderTime -= Time.time;
		}

		if (shield) {
			shieldExpireTime -= Time.time;
		}

		missionController.ShowClockPartsCollection();
		gamePlayUI.EnableUI(false);

		clockPartsMenu.SetClockPartsCollectCount(clockPartsCollectCount);
		clockPartsMenu.Show = true;
		playerController.Pause(true);
		villainController.Pause(true);
		SetGameState(GameState.GamePaused);
	}

	/// <summary>
	/// Resumes after GamePaused or ClockPartsPressed. It must follow exactly one of them, since
	/// each addition of Time.time undoes one subtraction.
	/// </summary>
	public void GameContinued() {
		if (hoverBoard) {
			hoverTime += Time.time;
		}
		if (glider) {
			gliderTime += Time.time;
		}
		if (shield) {
			shieldExpireTime += Time.time;
		}

		if (!playingIntro && !gamePlayIntroTutorial && !timeTravel) {
			gamePlayUI.EnableUI(true);
		}
		
		if(battery >= MAX_BATTERY_VALUE){
			gamePlayUI.SetTimeTravelActive(true);
		}

		playerController.Pause(false);
		villainController.Pause(false);
		SetGameState(GameState.GameStarted);
	}

	/// <summary>
	/// Reloads the current mission's scene from the pause menu.
	/// </summary>
	public void GameRestarted() {
		gamePauseMenu.Show = false;
		gamePauseMenu.Show = false;
		if(mission == MissionController.Missions.Mission_1){
			levelLoader.SetLoadImage(missionController.GetLevelLoaderImage());
			levelLoader.LoadLevel(Level.Mission_1, true);
		} else if(mission == MissionController.Missions.Mission_2){
			levelLoader.SetLoadImage(missionController.GetLevelLoaderImage());
			levelLoader.LoadLevel(Level.Mission_2, true);
		}
	}

	/// <summary>
	/// Closes the pause menu if open and loads the intro scene.
	/// </summary>
	public void ShowHome() {
		if(gamePauseMenu.Show){
			gamePauseMenu.Show = false;
		}
		levelLoader.SetLoadImage(missionController.GetLevelLoaderImage());
		levelLoader.LoadLevel(Level.SceneIntro, true);
	}
	
	/// <summary>
	/// Pays for a revive. With enough diamonds it deducts the price and raises the next one. It
	/// then clears obstacles on the current and next ground, resets and pauses player and camera in
	/// GameReady, and starts the countdown. Otherwise the revive menu closes and the store opens,
	/// and StoreClosed brings the menu back.
	/// </summary>
	public void ReviveContinuePressed() {
		int diamondsNeeded = diamondRevivalCount * MAX_DIAMONDS_PER_REVIVAL;
		if (diamonds >= diamondsNeeded) {
			diamonds -= diamondsNeeded;
			diamondRevivalCount++;
			groundController.GetCurrentGround().EnableObstacles(false);
			groundController.GetNextGround().EnableObstacles(false);
			playerController.gameObject.SetActive(true);
			SetGameState(GameState.GameReady);
			playerController.Reset();
			cameraController.Reset();
			playerController.Pause(true);
			villainController.Pause(true);
			reviveMenu.StartReviveCountDown();
		} else {
			reviveMenu.Show = false;
			storeController.Show(true);
		}
	}

	/// <summary>
	/// Follows the same revive path as ReviveContinuePressed but costs no diamonds, and clears
	/// watchVideo.
	/// </summary>
	public void VideoWatched(){
		watchVideo = false;
		groundController.GetCurrentGround().EnableObstacles(false);
		groundController.GetNextGround().EnableObstacles(false);
		playerController.gameObject.SetActive(true);
		SetGameState(GameState.GameReady);
		playerController.Reset();
		cameraController.Reset();
		playerController.Pause(true);
		villainController.Pause(true);
		reviveMenu.StartReviveCountDown();
	}

	/// <summary>
	/// Handler for the revive menu's Revive event. It clears power-up and shield flags and restores
	/// the UI. In Mission 2 it also refills health and hides the booster, then resumes play.
	/// </summary>
	public void Revive() {
		shield = false;
		hoverBoard = false;
		glider = false;
		AnimationTrigger.Enable = true;
		gamePlayUI.EnableUI(true);
		
		if (mission == MissionController.Missions.Mission_2) {
			if(battery >= MAX_BATTERY_VALUE){
				gamePlayUI.SetTimeTravelActive(true);
			}
			
			playerHealth = 1f;
			gamePlayUI.SetHealthBar(playerHealth);
			gamePlayUI.EnablePowerBooster(false);
		}
		
		playerController.Pause(false);
		villainController.Pause(false);
		SetGameState(GameState.GameStarted);
	}
	
	/// <summary>
	/// Ignored while a video is pending, so the ad flow can still revive the player.
	/// </summary>
	public void PlayerNotRevived() {
		if (watchVideo) {
			return;
		}
		reviveMenu.Show = false;
		GameEnded();
	}

	/// <summary>
	/// Shows the result menu. Mission 1 shows totals, this run's pickups and clock parts; Mission 2
	/// also shows score and distance and stores the best score, which ties also replace. The state
	/// is assigned directly, skipping SetGameState's side effects.
	/// </summary>
	void GameEnded() {
		gamePauseMenu.Show = false;

		if(bgmObj!=null){
			BGMManager.instance.PlayResultClip();
		}

		if (mission == MissionController.Missions.Mission_1) {
			clockPartsCollectionMenu.SetDiamonds(diamonds);
			clockPartsCollectionMenu.SetCoins(coins);
			clockPartsCollectionMenu.SetDiamondsCollected(diamondsCollected);
			clockPartsCollectionMenu.SetCoinsCollected(coinsCollected);
			clockPartsCollectionMenu.SetTotalPartsCollected(clockPartsCollectCount);
			clockPartsCollectionMenu.Show = true;
		}

		else if (mission == MissionController.Missions.Mission_2) {
			gameOverMenu.SetScore((int)score);
			bool highScoreAchieved = false;
			if (score >= highScore) {
				highScore = score;
				highScoreAchieved = true;
			}
			
			gameOverMenu.SetDiamonds(diamonds);
			gameOverMenu.SetCoins(coins);
			
			gameOverMenu.SetDiamondsCollected(diamondsCollected);
			gameOverMenu.SetCoinsCollected(coinsCollected);
			
			gameOverMenu.SetDistance((int)groundController.Distance);
			gameOverMenu.Show = true;
			gameOverMenu.SetHighScore((int)highScore, highScoreAchieved);
			PlayerPrefs.SetInt(HIGHSCORE_PLAYER_PREF, (int)highScore);
			PlayerPrefs.Save();
		}

		gameState = GameState.GameEnded;
	}

	/// <summary>
	/// Needs a full battery of 10 and no travel in progress. It starts the tunnel on the ground,
	/// resets the battery to 2 and hides the UI. The player stays kinematic until ExitTimeTravel.
	/// </summary>
	public void DoTimeTravel() {
		if (timeTravel) {
			return;
		}

		if (battery < MAX_BATTERY_VALUE) {
			return;
		}

		timeTravel = true;
		totalTimeTravelled++;
		gamePlayUI.Flash();
		groundController.BeginTimeTravel(true);
		missionController.PlayerTravelTime(true);
		battery = 2;
		gamePlayUI.EnablePowerBooster(false);
		gamePlayUI.SetTimeTravelProgress(battery);
		gamePlayUI.SetTimeTravelActive(false);
		gamePlayUI.EnableUI(false);
		playerController.Reset();
		playerController.SetKinematic(true);
	}

	/// <summary>
	/// Drops any shield and switches player and camera to tunnel mode. During the intro the ground
	/// is kept and play waits for the tunnel exit. Otherwise Mission 1 loads the Mission 2 scene,
	/// and Mission 2 hides the villain and changes environment.
	/// </summary>
	public void TimeTravelTunnelEnter() {
		if (shield) {
			shield = false;
			playerController.ShieldActive(false);
			shieldExpireTime = 0;
		}
		
		playerController.GetPlayerGroundMovementController().PlayerDoingTimeTravel(true);
		cameraController.TimeTravelView(true);

		if (playingIntro) {
			playerController.SetKinematic(true);
			groundController.DontDestroyGround(true);
			return;
		}

		if (mission == MissionController.Missions.Mission_1) {
			LoadMission2();
		} else if (mission == MissionController.Missions.Mission_2) {
			villainController.Appear(false, true);
			groundController.ChangeEnvironment(missionController.GetTimeTravelEnvironment());
		}
	}

	/// <summary>
	/// At the end of the intro tunnel it swaps character and villain as ExitTimeTravel does, and
	/// starts the chase with a Hinder. It then restores obstacles and power-ups except on the
	/// current ground. In Mission 2 it shows the tutorial 2.5 s later on first play, or else starts
	/// play.
	/// </summary>
	public void TimeTravelTunnelExit() {
		if (playingIntro) {
			StartCoroutine(groundController.DontDestroyGround(false, 1f));
			playerController.SetKinematic(false);
			playerController.SetCharacter(playerController.CurrentCharacter.TimeTravelCharacter);
			missionController.PlayerChanged(playerController);
			cameraController.TimeTravelView(false);
			villainController.gameObject.SetActive(false);
			villainController = missionController.GetTimeTravelVillainCharacter();
			villainController.gameObject.SetActive(true);
			playerController.GetPlayerGroundMovementController().HandleObstacleEnter(Obstacle.ObstacleType.Hinder);
			villainController.Appear(true, false);

			Ground.EnableAllObstacles(true);
			Ground.EnableAllPowerUps(true);
			groundController.GetCurrentGround().EnablePowerUps(false);
			playingIntro = false;

			if (mission == MissionController.Missions.Mission_2) {
				if (PlayerPrefs.GetInt(MISSION_2_TUTORIAL_PLAYER_PREF, 0) == 0) {
					PlayerPrefs.SetInt(MISSION_2_TUTORIAL_PLAYER_PREF, 1);
					Invoke("Mission2Tutorial", 2.5f);
				} else {
					SetGameState(GameState.GameStarted);
				}
			}

			return;
		}

		ExitTimeTravel();
	}

	/// <summary>
	/// Ends a mid-run time travel. The player switches to the time-travel character, and a new
	/// villain replaces the old one and chases through a Hinder. Health refills and time travel is
	/// turned off. The chosen avatar is saved as 1 or 2 according to which character is now active.
	/// </summary>
	public void ExitTimeTravel() {
		playerController.SetKinematic(false);
		playerController.SetCharacter(playerController.CurrentCharacter.TimeTravelCharacter);
		missionController.PlayerChanged(playerController);
		playerController.Reset();
		groundController.EndTimeTravel();
		cameraController.TimeTravelView(false);
		villainController.gameObject.SetActive(false);
		villainController = missionController.GetTimeTravelVillainCharacter();
		villainController.gameObject.SetActive(true);
		playerController.GetPlayerGroundMovementController().HandleObstacleEnter(Obstacle.ObstacleType.Hinder);
		villainController.Appear(true, false);

		gamePlayUI.EnableUI(true);
		gamePlayUI.EnablePowerBooster(false);
		
		gamePlayUI.SetTimeTravelActive(false);
		gamePlayUI.EnablePowerBooster(false);
		playerHealth = 1f;
		gamePlayUI.SetHealthBar(playerHealth);
		
		timeTravel = false;
		missionController.PlayerTravelTime(false);
		
		CharacterController.Character character = playerController.CurrentCharacter.GetCharacter();
		if (character == CharacterController.Character.Mani) {
			PlayerPrefs.SetInt(GameData.PREFS_CUR_SELECTED_AVATAR, 1);
		} else if (character == CharacterController.Character.Sethuraman) {
			PlayerPrefs.SetInt(GameData.PREFS_CUR_SELECTED_AVATAR, 2);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Runs the Mission 2 intro by clearing obstacles and power-ups and entering the tunnel in
	/// intro mode.
	/// </summary>
	public void PlayMission2Intro() {
		Ground.EnableAllObstacles(false);
		Ground.EnableAllPowerUps(false);
		playingIntro = true;
		gamePlayUI.EnableUI(false);
		TimeTravelTunnelEnter();
	}

	/// <summary>
	/// Plays the opening intro with the villain chasing and the ground kept; IntroFinished runs 7 s
	/// later.
	/// </summary>
	public void PlayIntro() {
		playingIntro = true;
		Ground.EnableAllPowerUps(false);
		cameraController.PlayIntro2();
		groundController.DontDestroyGround(true);
		villainController.Appear(true, false);
		playerController.GetPlayerGroundMovementController().HandleObstacleEnter(Obstacle.ObstacleType.Hinder);
		Invoke("IntroFinished", 7f);
	}

	/// <summary>
	/// Ends the opening intro and restores power-ups, leaving the current ground without them.
	/// Mission 1 shows its tutorial on first play; otherwise it finishes the collection if all 24
	/// parts are already held, clears current obstacles and starts play.
	/// </summary>
	void IntroFinished() {
		gamePlayUI.EnableUI(true);
		playingIntro = false;
		Ground.EnableAllPowerUps(true);
		Ground currentGround = groundController.GetCurrentGround();
		currentGround.EnablePowerUps(false);
		StartCoroutine(groundController.DontDestroyGround(false, 2f));

		if (mission == MissionController.Missions.Mission_1) {

			if (PlayerPrefs.GetInt(MISSION_1_TUTORIAL_PLAYER_PREF, 0) == 0) {
				PlayerPrefs.SetInt(MISSION_1_TUTORIAL_PLAYER_PREF, 1);
				gamePlayUI.EnableUI(false);
				Invoke("Mission1Tutorial", 0.5f);
			} else {
				if (clockPartsCollectCount >= CLOCK_PARTS) {
					ClockPartsCollected();
				}
				currentGround.EnableObstacles(false);
				SetGameState(GameState.GameStarted);
			}
		} else if (mission == MissionController.Missions.Mission_2) {
			gamePlayUI.EnablePowerBooster(false);
			gamePlayUI.SetTimeTravelProgress(battery);
		}
	}

	/// <summary>
	/// Buys battery charge with coins at 250 per unit, up to full. Example: battery 7 with 600
	/// coins buys two units (7→9), leaving 100 coins, and reports 500 coins deducted and 20%
	/// boosted.
	/// </summary>
	void PowerBoosterPressed() {
		if (coins < MAX_COINS_PER_POWER_BOOSTER) {
			bottomNotice.Show("Atleast " + MAX_COINS_PER_POWER_BOOSTER + " coins needed to boost power!!", true, 5f);
			return;
		}
		
		if (battery >= MAX_BATTERY_VALUE) {
			bottomNotice.Show("Fully charged!!", true, 2f);
			return;
		}

		int coinsStart = coins;
		int bStart = battery;

		for (int i = battery; i < MAX_BATTERY_VALUE; i++) {
			int coinsleft = coins - MAX_COINS_PER_POWER_BOOSTER;
			if (coinsleft >= 0) {
				battery++;
				gamePlayUI.SetTimeTravelProgress(battery);
				coins = coinsleft;
			} else {
				break;
			}
		}

		bottomNotice.Show("Coins deducted:" + (coinsStart - coins) 
		                  + "\nCharge boosted:" + ((battery - bStart) * 10) + "%"
		                  , true, 5f);

		if(battery >= MAX_BATTERY_VALUE) {
			gamePlayUI.SetTimeTravelActive(true);
		}
	}

	/// <summary>
	/// Called by name through Invoke. It closes the pause menu if open, holds the game in
	/// GameNotStarted with both characters paused, and shows the tutorial with
	/// Mission1TutorialCompleted as its callback.
	/// </summary>
	void Mission1Tutorial() {
		tutorial = true;
		if (gameState == GameState.GamePaused) {
			gamePauseMenu.Show = false;
		}
		
		SetGameState(GameState.GameNotStarted);
		playerController.Pause(true);
		villainController.Pause(true);
		mission1Tutorial.ShowTutorial(Mission1TutorialCompleted);		
	}

	/// <summary>
	/// Same as Mission1Tutorial, using the Mission 2 tutorial and Mission2TutorialCompleted.
	/// </summary>
	void Mission2Tutorial() {
		tutorial = true;
		if (gameState == GameState.GamePaused) {
			gamePauseMenu.Show = false;
		}
		
		SetGameState(GameState.GameNotStarted);
		playerController.Pause(true);
		villainController.Pause(true);
		mission2Tutorial.ShowTutorial(Mission2TutorialCompleted);
	}

	/// <summary>
	/// Reads saved totals and clock parts, and zeroes the run's coin display.
	/// </summary>
	void LoadCollectedItems() {
		highScore = PlayerPrefs.GetInt(HIGHSCORE_PLAYER_PREF, 0);
		coins = PlayerPrefs.GetInt(COINS_PLAYER_PREF, 0);
		gamePlayUI.SetCoins(0);
		diamonds = PlayerPrefs.GetInt(DIAMONDS_PLAYER_PREF, 0);
		clockPartsCollectCount = PlayerPrefs.GetInt(CLOCK_PARTS_INDEX_PLAYER_PREF, 0);
	}

	/// <summary>
	/// Closes the completion menu and starts the watch-fixing animation; WatchFixed follows from
	/// it.
	/// </summary>
	public void MissionCompleted() {
		missionCompleteMenu.Show = false;
		fixWatchAnimator.SetBool(FIX_WATCH_SHOW, true);
	}

	void LoadMission2() {
		levelLoader.SetLoadImage(mission2LoadingImage);
		levelLoader.LoadLevel(Level.Mission_2, true);
	}

	/// <summary>
	/// Writes totals and clock parts to PlayerPrefs. In Mission 2 it also adds this run's distance
	/// and time-travel count to the leaderboard totals, and resubmits the best score when signed
	/// in.
	/// </summary>
	void SaveCollectedItems() {
		PlayerPrefs.SetInt(HIGHSCORE_PLAYER_PREF, (int)highScore);
		PlayerPrefs.SetInt(COINS_PLAYER_PREF, coins);
		PlayerPrefs.SetInt(DIAMONDS_PLAYER_PREF, diamonds);
		PlayerPrefs.SetInt(CLOCK_PARTS_INDEX_PLAYER_PREF, clockPartsCollectCount);

		if (mission == MissionController.Missions.Mission_2) {
			LeaderBoard.TotalDistanceTravelled((int)groundController.Distance);
			LeaderBoard.TotalTimeTravelled(totalTimeTravelled);

			if (GoogleGPGS.Instance().IsUserLoggedIn()) {
				long highScore = PlayerPrefs.GetInt(HIGHSCORE_PLAYER_PREF,0);
				GoogleGPGS.Instance().SubmitScore(GoogleGPGSIds.leaderboard_highest_distance_in_m,highScore);
			}
		}

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Persists collected items whenever this object is destroyed, including on scene loads.
	/// </summary>
	private void OnDestroy() {
		SaveCollectedItems();
	}

	/// <summary>
	/// Acts once per scene in Mission 1: it hides the watch animation and starts the time-travel
	/// tunnel.
	/// </summary>
	public void WatchFixed() {
		if (mission == MissionController.Missions.Mission_1 && !watchFixed) {
			fixWatchAnimator.SetBool(FIX_WATCH_SHOW, false);
			groundController.BeginTimeTravel(true);
			watchFixed = true;
		}
	}

	/// <summary>
	/// Entering a tutorial area hides the UI. A swipe prompt stops the ground and freezes the
	/// character animation until the matching swipe handler restarts them.
	/// </summary>
	public void TutorialActionEnter(TutorialAction.TutorialActionType action) {
		tutorialAction = action;

		switch (action) {
			case TutorialAction.TutorialActionType.GamePlayTutorialArea:
				gamePlayIntroTutorial = true;
				gamePlayUI.EnableUI(false);
				break;
				
			case TutorialAction.TutorialActionType.SwipeDown:
				groundController.MoveGround = false;
				gamePlayIntroTutorialController.Show(TutorialAction.TutorialActionType.SwipeDown);
				playerController.CurrentCharacter.GetAnimator().speed = 0f;
				break;

			case TutorialAction.TutorialActionType.SwipeUp:
				groundController.MoveGround = false;
				gamePlayIntroTutorialController.Show(TutorialAction.TutorialActionType.SwipeUp);
				playerController.CurrentCharacter.GetAnimator().speed = 0f;
				break;
				
			case TutorialAction.TutorialActionType.SwipeLeft:
				groundController.MoveGround = false;
				gamePlayIntroTutorialController.Show(TutorialAction.TutorialActionType.SwipeLeft);
				playerController.CurrentCharacter.GetAnimator().speed = 0f;
				break;

			case TutorialAction.TutorialActionType.SwipeRight:
				groundController.MoveGround = false;
				gamePlayIntroTutorialController.Show(TutorialAction.TutorialActionType.SwipeRight);
				playerController.CurrentCharacter.GetAnimator().speed = 0f;
				break;
		}
	}

	/// <summary>
	/// Leaving the tutorial area restarts the ground and shows the UI; the prompt type is cleared
	/// for every exit.
	/// </summary>
	public void TutorialActionExit(TutorialAction.TutorialActionType action) {
		tutorialAction = TutorialAction.TutorialActionType.none;
		switch (action) {
			case TutorialAction.TutorialActionType.GamePlayTutorialArea:
				gamePlayIntroTutorial = false;
				groundController.MoveGround = true;
				gamePlayUI.EnableUI(true);
				break;
		}
	}

	/// <summary>
	/// Requests a rewarded video ad and sets watchVideo so the revive flow waits for VideoWatched.
	/// </summary>
	public void CallWatchVideo(){
		watchVideo = true;
		if (sfxObj) {
			SFXManager.instance.PlayButton();
		}
		if (admObj) {
			AdManagerScript.instance.ShowUnityVideoAd();
		}
	}

	/// <summary>
	/// Opens the leaderboards only when the player is signed in.
	/// </summary>
	public void ShowLB(){
		if (sfxObj) {
			SFXManager.instance.PlayButton();
		}
		if (GoogleGPGS.Instance().IsUserLoggedIn()) {
			GoogleGPGS.Instance().ShowAllLeaderboards();
		}
	}
}
