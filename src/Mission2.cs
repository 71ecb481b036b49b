/*
 * Runs Mission 2, where the character is Mani or Sethuraman and can change mid-run. The first run
 * plays a dedicated intro; later runs pick the character from the stored avatar. Generated grounds
 * get hoverboards, gliders, shields, diamonds and batteries by GroundCount multiples. Environment
 * switches are held back while a hoverboard or glider is in use or still on a ground not yet
 * exited. OnGroundExit, registered with playerBounds, decrements the vehicle counts that hold a
 * switch back. PlayerChanged and PlayerTravelTime reset those counts.
 */
using UnityEngine;
using System.Collections.Generic;



public class Mission2 : MissionController {

    private IntroFinished introFinishCallback;
    [SerializeField]
    private GameObject hoverBoardObj;
    [SerializeField]
    private GameObject gliderObj;
    [SerializeField]
    private GameObject diamondObj;
    [SerializeField]
    private GameObject shieldObj;
    [SerializeField]
    private GameObject batteryObj;
    [SerializeField]
    private Sprite aathrayaYoungImage;
    [SerializeField]
    private Sprite aathrayaOldImage;
    private Sprite levelLoadImage;
    
	/// <summary>
	/// Vehicles spawned on grounds not yet exited; while either is above zero,
	/// EnvironmentDistanceReached keeps the old environment.
	/// </summary>
	private int gliderGeneratedCount;
	private int hoverBoardGeneratedCount;
	/// <summary>
	/// Set by PlayerTravelTime; while true, GroundGenerated places nothing.
	/// </summary>
	private bool timeTravelActive;
	private Dictionary<Collectible.CollectibleType,bool> playerCollectibles;
	[SerializeField]
	private GamePlayUI gamePlayUI;
    private bool mission2Intro;
    private GameObject sfxObj;
    private GameObject bgmObj;

    public const string MISSION2_INTRO_PLAYED_PLAYER_PREF = "intro_played";
    private const string PLAY_COUNT_PLAYER_PREF = "play_count";
    private const int DIFFICULTY_INCREMENT_METERS = 200;
    private const int PLAY_COUNT_DIFFICULTY_INCREMENT = 1;
    private const float INTRO_FINISH_TIME = 13;


    private int groundsPerHoverBoard = 12;
    private int groundsPerGlider = 12;
    private int groundsPerDiamond = 15;
    private int groundsPerShield = 8;
    private int groundsPerBattery = 2;

    void Awake()
    {
        sfxObj = GameObject.FindGameObjectWithTag("sfx");
        bgmObj = GameObject.FindGameObjectWithTag("bgm");
       
    }



    private int difficultyIncrementMeters = DIFFICULTY_INCREMENT_METERS;

	void Start () 
	{
        // True while the intro pref reads 0, its default when unset.
        mission2Intro = PlayerPrefs.GetInt(MISSION2_INTRO_PLAYED_PLAYER_PREF, 0) == 0;
        if (mission2Intro)
        {
            playerController.SetCharacter(CharacterController.Character.Mani);
            // Writes avatar 2 while forcing Mani; once the intro pref is set, a later start still
            // reading 2 takes the Sethuraman branch below.
            PlayerPrefs.SetInt(GameData.PREFS_CUR_SELECTED_AVATAR, 2);
        }
        else
        {
            // Avatar 1, also the default when unset, selects Mani with the old image and Mani
            // music; any other value selects Sethuraman.
            int selectedAvatar = PlayerPrefs.GetInt(GameData.PREFS_CUR_SELECTED_AVATAR, 1);
            if (selectedAvatar == 1)
            {
                playerController.SetCharacter(CharacterController.Character.Mani);
                levelLoadImage = aathrayaOldImage;
                if (bgmObj)
                    BGMManager.instance.PlayManiLoop();
            }
            else
            {
                playerController.SetCharacter(CharacterController.Character.Sethuraman);
                levelLoadImage = aathrayaYoungImage;
                if (bgmObj)
                    BGMManager.instance.PlaySethuLoop();
            }
        }


        playerCollectibles = playerController.GetCollectibles ();
		playerBounds.NotifyGroundExit(OnGroundExit);
		gamePlayUI.EnableTimeTravelUI (true);
		gameController.Mission = Missions.Mission_2;
        
        // The intro pref is set right after the Mission 2 intro starts, so that intro plays once;
        // other runs start the regular intro 0.1 s later.
        if(mission2Intro)
        {
            gameController.PlayMission2Intro();
            PlayerPrefs.SetInt(MISSION2_INTRO_PLAYED_PLAYER_PREF, 1);
        }
        else
        {
            Invoke("PlayIntro", 0.1f);
        }
	}

    void PlayIntro()
    {
        gameController.PlayIntro();
    }

	public override PlayerController GetPlayerController ()
	{
		return playerController;
	}

	public override Sprite GetLevelLoaderImage ()
	{
		return levelLoadImage;
	}

	public override void GetEnvironmentProperties(ref EnvironmentController.Environment environment, ref EnvironmentController.DifficultyLevel difficultyLevel, ref bool instantiateInitGround, ref Vector3 startPos)
	{
		environment = playerController.GetNextEnvironment();
		difficultyLevel = EnvironmentController.DifficultyLevel.Easy;
		// An initial ground is instantiated only on the intro run.
		instantiateInitGround = mission2Intro;
	}

	/// <summary>
	/// Steps up at 200, 400 and 600 m; at Hard the threshold keeps rising by 200 with no further
	/// level change.
	/// </summary>
	void Update()
    {
        if (groundController.Distance > difficultyIncrementMeters)
        {
            switch (groundController.GetDifficultyLevel())
            {
                case  EnvironmentController.DifficultyLevel.Easy:
                    groundController.SetDifficultyLevel(EnvironmentController.DifficultyLevel.Medium);
                    difficultyIncrementMeters += DIFFICULTY_INCREMENT_METERS;
                    break;

                case EnvironmentController.DifficultyLevel.Medium:
                    groundController.SetDifficultyLevel(EnvironmentController.DifficultyLevel.Difficult);
                    difficultyIncrementMeters += DIFFICULTY_INCREMENT_METERS;
                    break;
                case EnvironmentController.DifficultyLevel.Difficult:
                    groundController.SetDifficultyLevel(EnvironmentController.DifficultyLevel.Hard);
                    difficultyIncrementMeters += DIFFICULTY_INCREMENT_METERS;
                    break;
                case EnvironmentController.DifficultyLevel.Hard:
                    difficultyIncrementMeters += DIFFICULTY_INCREMENT_METERS;
                    break;
            }
        }
    }

    /// <summary>
    /// Marks a switch as pending, then keeps oldEnvironment while a vehicle is in use or any
    /// spawned one is still on an unexited ground. The flag stays true in those cases, which stops
    /// GroundGenerated from spawning more vehicles so the counts can drain. Only then is it cleared
    /// and the next environment returned.
    /// </summary>
    public override EnvironmentController.Environment EnvironmentDistanceReached(EnvironmentController.Environment oldEnvironment)
	{
		environmentUpdatePending = true;
		if (gameController.HoverBoard || gameController.Glider)
			return oldEnvironment;	
		

		if (hoverBoardGeneratedCount > 0 || gliderGeneratedCount > 0)
			return oldEnvironment;

		environmentUpdatePending = false;
		return playerController.GetNextEnvironment();
	}

	public override EnvironmentController.Environment GetTimeTravelEnvironment ()
	{
		return playerController.GetTimeTravelLandingEnvironment(playerController.CurrentCharacter.TimeTravelCharacter);
	}

    public override CharacterController.Character GetTimeTravelHeroCharacter()
    {
        return playerController.CurrentCharacter.TimeTravelCharacter;
    }

    public override VillainController GetTimeTravelVillainCharacter()
    {
        return playerController.GetVillain();
    }


    /// <summary>
    /// Nothing is placed during time travel or on Start and End grounds. Up to five slots get one
    /// candidate each, in order hoverboard, glider, shield, diamond, battery, starting at a random
    /// slot and wrapping.
    /// </summary>
    public override void GroundGenerated(Ground ground)
	{
        if (timeTravelActive)
            return;
		
		if (ground.GroundType == EnvironmentController.GroundType.Start || ground.GroundType == EnvironmentController.GroundType.End)
			return;

		bool placeHoverBoard=false;
		bool placeGlider=false;
		bool placeShield=false;
		bool placeDiamond=false;
		bool placeBattery=false;


		// True when no different next environment is queued; vehicles are offered only then.
		bool currentEnv = groundController.CurrentEnvironment == groundController.NextEnvironment;


		List<Collectible.CollectibleType> supportedCollectibles = groundController.CurrentEnvironmentController.GetSupportedCollectibles();

		bool hoverBoard = playerCollectibles.ContainsKey (Collectible.CollectibleType.HoverBoard) && playerCollectibles [Collectible.CollectibleType.HoverBoard] && supportedCollectibles.Contains(Collectible.CollectibleType.HoverBoard) && currentEnv;

		bool glider = playerCollectibles.ContainsKey (Collectible.CollectibleType.Glider) && playerCollectibles [Collectible.CollectibleType.Glider] && supportedCollectibles.Contains(Collectible.CollectibleType.Glider) && currentEnv;

		bool diamond = playerCollectibles.ContainsKey (Collectible.CollectibleType.Diamond) && playerCollectibles [Collectible.CollectibleType.Diamond] && supportedCollectibles.Contains(Collectible.CollectibleType.Diamond);

		bool shield = playerCollectibles.ContainsKey (Collectible.CollectibleType.Shield) && playerCollectibles [Collectible.CollectibleType.Shield] && supportedCollectibles.Contains(Collectible.CollectibleType.Shield);
		// Battery also requires the gauge below GameController.MAX_BATTERY_VALUE.
		bool battery = playerCollectibles.ContainsKey (Collectible.CollectibleType.Battery) && playerCollectibles [Collectible.CollectibleType.Battery] && supportedCollectibles.Contains(Collectible.CollectibleType.Battery) && gameController.Battery<GameController.MAX_BATTERY_VALUE;

		Transform powerUps = ground.PowerUpsHolder;
		int randomIndex = Random.Range(0, powerUps.childCount);
		for(int i=0;i<powerUps.childCount;i++)
		{
			if (!placeHoverBoard)
			{
				placeHoverBoard = true;
				// Example: GroundCount 24 passes 24 % 12 for both vehicles, 24 % 8 for shield and
				// 24 % 2 for battery, but not 24 % 15, so up to four items spawn if eligible.
				if (!environmentUpdatePending && Ground.GroundCount % groundsPerHoverBoard == 0 && hoverBoard)
				{
					GameObject hoverBoardGO = Instantiate(hoverBoardObj, powerUps.GetChild(randomIndex).position, Quaternion.identity) as GameObject;
					hoverBoardGO.transform.SetParent(powerUps.GetChild(randomIndex));
					ground.HoverBoardActive = true;
					// Counted so EnvironmentDistanceReached waits until this ground is exited.
					hoverBoardGeneratedCount++;
				}
			}
			else if (!placeGlider)
			{
				placeGlider = true;
				if (!environmentUpdatePending && Ground.GroundCount % groundsPerGlider == 0 && glider)
				{
					GameObject gliderGO = Instantiate(gliderObj, powerUps.GetChild(randomIndex).position, Quaternion.identity) as GameObject;
					gliderGO.transform.SetParent(powerUps.GetChild(randomIndex));
					ground.GliderActive = true;
					gliderGeneratedCount++;
				}
			}
			else if (!placeShield)
			{
				placeShield = true;
				if (Ground.GroundCount % groundsPerShield == 0 && shield)
				{
					GameObject shieldGO = Instantiate(shieldObj, powerUps.GetChild(randomIndex).position, Quaternion.identity) as GameObject;
					shieldGO.transform.SetParent(powerUps.GetChild(randomIndex));
					ground.ShieldActive = true;
				}
			}
			else if (!placeDiamond)
			{
				placeDiamond = true;
				if (Ground.GroundCount % groundsPerDiamond == 0 && diamond)
				{
					GameObject diamondGO = Instantiate(diamondObj, powerUps.GetChild(randomIndex).position, Quaternion.identity) as GameObject;
					diamondGO.transform.SetParent(powerUps.GetChild(randomIndex));
					ground.DiamondActive = true;
				}
			}
			else if (!placeBattery)
			{
				placeBattery = true;
				if (Ground.GroundCount % groundsPerBattery == 0 && battery)
				{
					GameObject batteryGO = Instantiate(batteryObj, powerUps.GetChild(randomIndex).position, Quaternion.identity) as GameObject;
					batteryGO.transform.SetParent(powerUps.GetChild(randomIndex));
					ground.BatteryActive = true;
				}
			}
			else
				break;

			// Advance to the next slot, wrapping to 0, so each candidate gets its own slot.
			randomIndex++;
			if(randomIndex>=powerUps.childCount)
			{
				randomIndex = 0;
			}
		}
	}
		
	/// <summary>
	/// Swaps in the new controller, resets its character's environment and re-reads its
	/// collectibles. Vehicle counts are zeroed so vehicles counted for the previous player no
	/// longer hold a pending switch. Image and music follow the new character.
	/// </summary>
	public override void PlayerChanged (PlayerController playerController)
	{
		this.playerController = playerController;
		this.playerController.CurrentCharacter.ResetEnvironment ();
		this.playerCollectibles = this.playerController.GetCollectibles ();
		this.hoverBoardGeneratedCount = 0;
		this.gliderGeneratedCount = 0;

		if (this.playerController.CurrentCharacter.GetCharacter () == CharacterController.Character.Mani) 
		{
			levelLoadImage = aathrayaOldImage;
			if(bgmObj)
			    BGMManager.instance.PlayManiLoop();
		}
		else
		{
			levelLoadImage = aathrayaYoungImage;
			if(bgmObj)
			    BGMManager.instance.PlaySethuLoop();
		}
		Debug.Log ("Changed player:" + playerController.CurrentCharacter.GetCharacter ());
	}

	/// <summary>
	/// The &gt; 0 guards keep counts from going negative when PlayerChanged or PlayerTravelTime
	/// zeroed them while vehicle grounds were still present.
	/// </summary>
	private void OnGroundExit(Ground ground)
	{
		if (ground.HoverBoardActive && hoverBoardGeneratedCount > 0)
			hoverBoardGeneratedCount--;
		
		if (ground.GliderActive && gliderGeneratedCount > 0)
			gliderGeneratedCount--;
	}

	/// <summary>
	/// Zeroes vehicle counts both on entering and on leaving time travel, so earlier vehicles no
	/// longer hold an environment switch.
	/// </summary>
	public override void PlayerTravelTime (bool active)
	{
		this.timeTravelActive = active;
		this.hoverBoardGeneratedCount = 0;
		this.gliderGeneratedCount = 0;
	}
}
