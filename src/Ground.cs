/*
 * One segment of the scrolling track. On Start it looks up the tagged GameController and
 * GroundController and reports itself through GroundGenerated; when the camera bounds leave it,
 * CameraBoundsExit hands it to GroundController.Recycle. Its power-up and obstacle holders are
 * shown or hidden from a per-ground flag combined with static flags shared by all grounds, and
 * Update reconciles them each frame. EnableObstacles also swaps the pit cover. Power-up state
 * flags and a hover route are exposed through properties.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Ground : MonoBehaviour
{
    /// <summary>
    /// Also used as the layer name that Awake looks up.
    /// </summary>
    public const string GROUND_TAG = "Ground";

    /// <summary>
    /// EnvironmentController sets this when a clone is made; GroundController checks it for End
    /// while switching environments.
    /// </summary>
    private EnvironmentController.GroundType groundType;

    //is this ground a pit
    [SerializeField]
    private bool pitObstacle;
    //what type is this ground
    [SerializeField]
    private EnvironmentController.DifficultyLevel difficultyLevel;
    [SerializeField]
    private GameObject pitCoverObj;



    /// <summary>
    /// Holds the same value for every ground; each Awake rewrites it.
    /// </summary>
    public static int LAYER;

    private GroundController groundController;

    [SerializeField]
    private Collider bounds;

    private bool enablePowerUps = true;
    private bool enableObstacles = true;

    /// <summary>
    /// Static switches shared by every ground. BeginTimeTravel turns them off and Update applies
    /// them.
    /// </summary>
    private static bool enableAllPowerUps = true;
    private static bool enableAllObstacles = true;

    [SerializeField]
    private List<AudioSource> audios;

    /// <summary>
    /// Counts grounds whose Start has run. Nothing here decrements it, but the public setter can
    /// reset it.
    /// </summary>
    private static int groundCount = 0;

    [Header("Collectibles Holder")]
    [SerializeField]
    private Transform powerUpsHolder;

    public EnvironmentController.GroundType GroundType
    {
        get
        {
            return groundType;
        }
        set
        {
            groundType = value;
        }
    }

    public EnvironmentController.DifficultyLevel DifficultyLevel
    {
        get
        {
            return difficultyLevel;
        }
        set
        {
            difficultyLevel = value;
        }
    }

    public static int GroundCount
    {
        get
        {
            return groundCount;
        }
        set
        {
            groundCount = value;
        }
    }

    public bool IsObstacleFree
    {
        get
        {
            Debug.Log("Ground:" + name + " obstacle:" + enableObstacles);
            // True only when this ground's own obstacle flag is off; the static flag is not
            // considered.
            return !enableObstacles;
        }
    }

    public Transform PowerUpsHolder
    {
        get
        {
            return powerUpsHolder;
        }
    }

    private GameController gameController;

    private EnvironmentController.Environment environment;

    void Awake()
    {
        LAYER = LayerMask.NameToLayer(GROUND_TAG);
    }

    // Use this for initialization
    void Start()
    {
        if (pitObstacle)
        {
            if (pitCoverObj == null)
            {
                Debug.LogError("Pit cover not provided!");
            }
        }
        // GameController and GroundController must exist with their tags before this runs, or the
        // lookups throw.
        groundCount++;
        gameController = GameObject.FindGameObjectWithTag(GameController.TAG).GetComponent<GameController>();
        groundController = GameObject.FindGameObjectWithTag(GroundController.TAG).GetComponent<GroundController>();
        if (bounds == null)
        {
            Debug.LogError("Please set the collider for ground " + gameObject.name);
        }
        // Reporting happens last, after both controllers have been found.
        gameController.GroundGenerated(this);
    }

    public EnvironmentController.Environment Environment
    {
        get
        {
            return environment;
        }

        set
        {
            environment = value;
        }
    }

    private bool hoverBoardActive;
    private bool gliderActive;
    private bool shieldActive;
    private bool diamondActive;
    private bool batteryActive;
    // Update is called once per frame
    void Update()
    {
        // With the global switch on, an inactive holder is restored to this ground's own flag.
        if (enableAllPowerUps && powerUpsHolder != null)
        {
            if (!powerUpsHolder.gameObject.activeSelf)
            {
                powerUpsHolder.gameObject.SetActive(enablePowerUps);
            }
        }
        // Hides power-ups when this ground's flag is off, or when the global switch is off and the
        // holder still shows. Because && binds tighter than ||, the first pair stands alone.
        if (!enablePowerUps && powerUpsHolder != null || (!enableAllPowerUps && powerUpsHolder != null && powerUpsHolder.gameObject.activeSelf))
        {
            powerUpsHolder.gameObject.SetActive(false);
        }
        // Obstacles reappear only when both flags are on. For example, after time travel ends, a
        // ground whose own flag was cleared stays clear.
        if (enableObstacles && enableAllObstacles && obstacleHolder != null)
        {
            if (!obstacleHolder.activeSelf)
            {
                obstacleHolder.SetActive(true);
            }
        }
        // Only the global switch hides obstacles here; EnableObstacles applies a per-ground off at
        // once instead.
        if (!enableAllObstacles && obstacleHolder != null)
        {
            if (obstacleHolder.activeSelf)
            {
                obstacleHolder.SetActive(false);
            }
        }
    }

    public bool HoverBoardActive
    {
        get
        {
            return hoverBoardActive;
        }

        set
        {
            hoverBoardActive = value;
        }
    }

    public bool GliderActive
    {
        get
        {
            return gliderActive;
        }

        set
        {
            gliderActive = value;
        }
    }

    public bool ShieldActive
    {
        get
        {
            return shieldActive;
        }

        set
        {
            shieldActive = value;
        }
    }

    public bool BatteryActive
    {
        get
        {
            return batteryActive;
        }

        set
        {
            batteryActive = value;
        }
    }

    public bool DiamondActive
    {
        get
        {
            return diamondActive;
        }

        set
        {
            diamondActive = value;
        }
    }

    public void EnableSounds(bool enable)
    {
        if (audios != null)
        {
            foreach (var audio in audios)
            {
                audio.enabled = enable;
            }
        }
    }

    [Header("Obstacles Holder")]
    [SerializeField]
    private GameObject obstacleHolder;

    public void CameraBoundsEnter()
    {
    }

    public void CameraBoundsExit()
    {
        // When this ground leaves the camera, the controller removes it and places a new ground at
        // the far end.
        groundController.Recycle(this);
    }

    public Collider GetBounds()
    {
        return bounds;
    }

    public static void EnableAllPowerUps(bool enable)
    {
        enableAllPowerUps = enable;
    }

    public static void EnableAllObstacles(bool enable)
    {
        enableAllObstacles = enable;
    }

    public void EnablePowerUps(bool enable)
    {
        enablePowerUps = enable;
    }

    /// <summary>
    /// The cover is the inverse of the obstacles: with obstacles off, the pit cover appears. When
    /// no obstacle holder is set, only the flag changes and nothing in the scene does.
    /// </summary>
    public void EnableObstacles(bool enable)
    {
		this.enableObstacles = enable;
        if(obstacleHolder != null)
        {
            obstacleHolder.SetActive(enable);
            if (pitCoverObj != null)
            {
                pitCoverObj.SetActive(!enable);
            }
        }
    }

    [SerializeField]
    private List<Transform> hoverRoute;
    public List<Transform> HoverRoute
    { 
        get
        {
            return hoverRoute;
        }
        set
        {
            hoverRoute = value;
        }
    }
}
