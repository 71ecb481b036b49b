/*
 * Runs Mission 1 on the Mani character. It caches the clock part material and ramps ground
 * difficulty with distance travelled. It also fills each generated ground's power-up slots with
 * clock parts, shields and diamonds. Placement depends on GroundCount multiples, the player's
 * enabled collectibles and what the current environment supports. The clock part's texture comes
 * from clockTextures indexed by how many parts are already collected.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission1 : MissionController {

	[SerializeField]
	private List<VillainController> villains;
    [SerializeField]
    private GameObject clockPart;
    [SerializeField]
    private Renderer renderer;
    [SerializeField]
    private List<Texture2D> clockTextures;
    /// <summary>
    /// Found in Start on the renderer's shared materials, matching the plain name or the name with
    /// the suffix Unity gives instanced materials.
    /// </summary>
    private Material clockMaterial;
    [SerializeField]
    private GameObject diamondObj;
    [SerializeField]
    private GameObject shieldObj;
    [SerializeField]
    private Sprite aathrayaYoungImage;
    [SerializeField]
    private Sprite aathrayaOldImage;
    private Sprite levelLoadImage;

	private Dictionary<Collectible.CollectibleType,bool> playerCollectibles;

	[SerializeField]
	private GamePlayUI gamePlayUI;


    [SerializeField]
    private ClockPartsMenu clockPartsMenu;

    private GameObject sfxObj;
    private GameObject bgmObj;

    private const string CLOCK_PART_MATERIAL_NAME = "clock part 01";
    private const int DIFFICULTY_INCREMENT_METERS = 200;
    private const int PLAY_COUNT_DIFFICULTY_INCREMENT = 1;
    private const float INTRO_FINISH_TIME = 13;

    private int groundsPerDiamond=15;
	private int groundsPerShield=8;
    private int groundsPerClockPart = 3;


    private const string MISSION_1_TUTORIAL_PLAYER_PREF = "mission_1_tutorial";



    /// <summary>
    /// Distance threshold for the next difficulty step; starts at 200 and grows in Update.
    /// </summary>
    private int difficultyIncrementMeters = DIFFICULTY_INCREMENT_METERS;
    void Awake()
    {
        sfxObj = GameObject.FindGameObjectWithTag("sfx");
        bgmObj = GameObject.FindGameObjectWithTag("bgm");

        // The Mani loop starts only if an object tagged bgm exists.
        if(bgmObj)
        {
            BGMManager.instance.PlayManiLoop();
        }

    }

    void Start()
	{
		foreach (VillainController villain in villains)
		{
			villain.gameObject.SetActive(false);
		}

		playerController.SetCharacter (CharacterController.Character.Mani);
        levelLoadImage = aathrayaOldImage;
		playerCollectibles = playerController.GetCollectibles ();
		gamePlayUI.EnableClockPartsUI (true);
		gameController.Mission = Missions.Mission_1;

        foreach (Material m in renderer.sharedMaterials)
        {

            if(m.name.CompareTo(CLOCK_PART_MATERIAL_NAME)==0 || m.name.CompareTo(CLOCK_PART_MATERIAL_NAME + " (Instance)") == 0)
            {
                clockMaterial = m;
                break;
            }
        }
        Invoke("PlayIntro", 0.1f);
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

	/// <summary>
	/// Every run starts Easy with an initial ground; startPos is left untouched.
	/// </summary>
	public override void GetEnvironmentProperties(ref EnvironmentController.Environment environment, ref EnvironmentController.DifficultyLevel difficultyLevel, ref bool instantiateInitGround, ref Vector3 startPos)
	{
		environment = playerController.GetNextEnvironment();
		difficultyLevel = EnvironmentController.DifficultyLevel.Easy;
		instantiateInitGround = true;
	}

	/// <summary>
	/// Each time distance passes the threshold, the level steps up once and the threshold rises by
	/// 200: Medium past 200 m, Difficult past 400 m, Hard past 600 m. At Hard the threshold jumps
	/// by 200000, so the check stops firing for a long stretch.
	/// </summary>
	void Update()
    {
        if (groundController.Distance > difficultyIncrementMeters)
        {
            switch (groundController.GetDifficultyLevel())
            {
                case EnvironmentController.DifficultyLevel.Easy:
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
                    difficultyIncrementMeters += (DIFFICULTY_INCREMENT_METERS * 1000);
                    break;
            }
        }
    }

    public override EnvironmentController.Environment EnvironmentDistanceReached(EnvironmentController.Environment oldEnvironment)
    {
        return playerController.GetNextEnvironment();
    }

    public override EnvironmentController.Environment GetTimeTravelEnvironment()
    {
        return playerController.GetNextEnvironment();
    }

    /// <summary>
    /// Walks the ground's power-up slots from a random start, wrapping at the end. Each of the
    /// first three slots gets one candidate, in fixed order: clock part, shield, diamond. With two
    /// slots a diamond is never considered, and with no slots nothing is placed.
    /// </summary>
    public override void GroundGenerated(Ground ground)
    {
        Transform powerUps = ground.PowerUpsHolder;
        if (powerUps == null)
            return;
        bool placePowerup=false;
        bool placeShield=false;
        bool placeDiamond=false;
        int randomIndex = Random.Range(0, powerUps.childCount);

		List<Collectible.CollectibleType> supportedCollectibles = groundController.CurrentEnvironmentController.GetSupportedCollectibles();

		// An item is eligible only if the player's collectible map holds it as true and the
		// current environment supports it.
		bool diamond = playerCollectibles.ContainsKey (Collectible.CollectibleType.Diamond) && playerCollectibles [Collectible.CollectibleType.Diamond] && supportedCollectibles.Contains(Collectible.CollectibleType.Diamond);
		bool shield = playerCollectibles.ContainsKey (Collectible.CollectibleType.Shield) && playerCollectibles [Collectible.CollectibleType.Shield] && supportedCollectibles.Contains(Collectible.CollectibleType.Shield);
         
        
        for(int i=0;i<powerUps.childCount;i++)
        {
            if (!placePowerup)
            {
                placePowerup = true;

                // Clock parts need GroundCount above 1, a multiple of 3, and fewer parts collected
                // than textures. Random.Range(0, 0) returns 0 for ints, so the last test always
                // passes. Example: GroundCount 24 with 2 parts collected uses clockTextures[2].
                if (Ground.GroundCount > 1 && Ground.GroundCount % groundsPerClockPart == 0 && gameController.ClockPartsCollectCount < clockTextures.Count && Random.Range(0, 0) == 0)
                {
                    // Set on the shared material before spawning, so the new part and every
                    // renderer using that material show this texture.
                    clockMaterial.mainTexture = clockTextures[gameController.ClockPartsCollectCount];
                    GameObject go = Instantiate(clockPart, powerUps.GetChild(randomIndex).position, Quaternion.identity)as GameObject;
                    go.transform.SetParent(powerUps.GetChild(randomIndex));
                }
            }
            else if (!placeShield)
            {
                placeShield = true;
                // Shield on every 8th ground: GroundCount 24 passes, while 24 % 15 is not 0, so no
                // diamond follows.
                if (Ground.GroundCount % groundsPerShield == 0 && shield)
                {
                    GameObject go = Instantiate(shieldObj, powerUps.GetChild(randomIndex).position, Quaternion.identity) as GameObject;
                    go.transform.SetParent(powerUps.GetChild(randomIndex));
                    ground.ShieldActive = true;
                }
            }
            else if (!placeDiamond)
            {
                placeDiamond = true;
                if (Ground.GroundCount % groundsPerDiamond == 0 && diamond)
                {
                    GameObject go = Instantiate(diamondObj, powerUps.GetChild(randomIndex).position, Quaternion.identity) as GameObject;
                    go.transform.SetParent(powerUps.GetChild(randomIndex));
                    ground.DiamondActive = true;
                }
            }
            else
                break;

            // The next candidate goes in the following slot, wrapping to 0, so items never share a
            // slot. With 3 slots and randomIndex 2: clock part at 2, shield at 0, diamond at 1.
            randomIndex++;
            if(randomIndex>=powerUps.childCount)
            {
                randomIndex = 0;
            }
        }
    }


	/// <summary>
	/// Left empty, so the controller and cached collectibles are kept when the player changes.
	/// </summary>
	public override void PlayerChanged(PlayerController playerController)
	{
	}
		
}
