/*
 * Builds and scrolls the endless track. Grounds are placed one after another as children of a
 * single holder, so child order is spawn order: child 0 is the ground under the player and the
 * last child is the far end. Update slides the holder backwards at the game's ground speed, and
 * FixedUpdate turns that speed into distance. Each ground leaving the camera calls Recycle, which
 * removes it and places one new ground. Recycle also walks environment changes through an end
 * ground, then a start ground; time travel suspends this and reparents old grounds instead of
 * destroying them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;

public class GroundController : MonoBehaviour
{
    public static string TAG = "GroundController";

    //used to check and change the x curve of the ground
    private const string CURVY_SHADER_NAME = "Infinite Runner/Diffuse Curve";
    private const string CURVY_SHADER_NEAR_PROPERTY = "_NearCurve";
    //max value for the curve of x
    private const float MAX_CURVE_X = 1.0f;
    //max value for the curve of y
    private const float MAX_CURVE_Y = 0;

    public Text dummy;

    [SerializeField]
    private bool moveGround = true;

    public bool MoveGround
    {
        get
        {
            return moveGround;
        }
        set
        {
            moveGround = value;
        }
    }

    [Header("Ground Holder")]
    [SerializeField]
    private Transform groundsHolder;
    [SerializeField]
    private Ground initGround;
    /// <summary>
    /// Set in Awake and used by the static EnableSounds; with more than one controller it points at
    /// the last one awoken.
    /// </summary>
    private static GroundController instance;

    [Header("Environments")]
    [SerializeField]
    private List<EnvironmentController> environmentsList;
    /// <summary>
    /// Lookup by environment type for ChangeEnvironment; for a type listed twice, the first
    /// controller in the list wins.
    /// </summary>
    private Dictionary<EnvironmentController.Environment, EnvironmentController> environments;

    [Header("Total Grounds Active")]
    [SerializeField]
    private int activeGrounds = 3;

    public int ActiveGrounds
    {
        get
        {
            return activeGrounds;
        }
    }

    private Vector2 limits;

    private bool soundEnabled = false;
    /// <summary>
    /// Number of upcoming placed grounds that get obstacles turned off; PlaceGround counts it down.
    /// </summary>
    private int obstacleFreeGroundCount;

    //time travel stuff
    [SerializeField]
    private GameObject timeTravelTunnel;

    private EnvironmentController.DifficultyLevel difficultyLevel;
    public EnvironmentController.Environment CurrentEnvironment
    {
        get
        {
            return currentEnvironment.EnvironmentType;
        }
    }

    public EnvironmentController CurrentEnvironmentController
    {
        get
        {
            return currentEnvironment;
        }
    }

    public EnvironmentController.Environment NextEnvironment
    {
        get
        {
            return nextEnvironment.EnvironmentType;
        }
        // Picks the first listed controller of that type and gives it the current difficulty; an
        // unknown type leaves nextEnvironment as it was.
        set
        {
            foreach (var environment in environmentsList)
            {
                if (value == environment.EnvironmentType)
                {
                    nextEnvironment = environment;
                    nextEnvironment.SetDifficultyLevel(difficultyLevel);
                    break;
                }
            }
        }
    }


    [SerializeField]
    private EnvironmentController currentEnvironment;
    [SerializeField]
    private EnvironmentController nextEnvironment;

    /// <summary>
    /// Where the first ground goes when the holder is empty; GameController fills it in during
    /// Start.
    /// </summary>
    private Vector3 startPos = Vector3.zero;

    private float speed;
    private GameController gameController;
    /// <summary>
    /// Scales holder movement into metres for the distance counter.
    /// </summary>
    private float METERS_PER_UNIT = 16f;
    private CurvedWorld_Controller curvedWorldController;
    private float curvyMaterialIncX;
    private float curvyMaterialIncY = -0.5f;
    private float curveDirection = 1f;

    private float distance = 0;
    /// <summary>
    /// Distance at which the current environment is due to hand over to the next.
    /// </summary>
    private float maxEnvironmentDistance;
    
    public float Distance
    {
        get
        {
            return distance;
        }
    }
    
    private bool timeTravel;
    /// <summary>
    /// While true, Recycle keeps a passing ground by parenting it to the next ground instead of
    /// destroying it.
    /// </summary>
    private bool dontDestroyGround;
    private GameObject timeTravelTunnelObj;
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        environments = new Dictionary<EnvironmentController.Environment, EnvironmentController>();
        foreach(var environment in environmentsList)
        {
            if(!environments.ContainsKey(environment.EnvironmentType))
            {
                environments.Add(environment.EnvironmentType, environment);
            }
        }
        curvedWorldController = GetComponent<CurvedWorld_Controller>();
        gameController = GameObject.FindGameObjectWithTag(GameController.TAG).GetComponent<GameController>();
        EnvironmentController.Environment startEnvironment = EnvironmentController.Environment.Lab;
        bool instantiateInitGround = false;
        // GameController fills in the start environment, the difficulty, whether to use
        // initGround, and startPos through these references.
        gameController.GetEnvironmentProperties(ref startEnvironment, ref difficultyLevel, ref instantiateInitGround, ref startPos);
        NextEnvironment = startEnvironment;

        // Current and next start out equal, so Recycle places ordinary grounds until a change is
        // requested.
        currentEnvironment = nextEnvironment;
        maxEnvironmentDistance = currentEnvironment.MaxDistance;
        for (int i = 0; i < activeGrounds; i++)
        {
            Ground ground = null;
            // The first slot can hold initGround; if initGround is unset, that slot is skipped and
            // one fewer ground is placed.
            if (instantiateInitGround && i == 0)
            {
                if (initGround != null)
                {
                    ground = Instantiate(initGround.gameObject).GetComponent<Ground>();
                    PlaceGround(ground);
                }
            }
            else
            {
                ground = currentEnvironment.GetGround();
                // Opening grounds taken from the environment are placed without obstacles.
                ground.EnableObstacles(false);
                PlaceGround(ground);
            }
        }
        // Pushes the difficulty to the current environment once the grounds are placed.
        SetDifficultyLevel(difficultyLevel);
    }

    public void SetDifficultyLevel(EnvironmentController.DifficultyLevel difficultyLevel)
    {
        this.difficultyLevel = difficultyLevel;
        currentEnvironment.SetDifficultyLevel(this.difficultyLevel);
    }

    public EnvironmentController.DifficultyLevel GetDifficultyLevel()
    {
        return difficultyLevel;
    }

    /// <summary>
    /// In time travel, the vertical bend follows the cosine of a value eased toward 1, and the
    /// horizontal bend eases to 0. Otherwise the value grows by deltaValue on each call, so the
    /// vertical bend swings between -1 and 1 while the horizontal bend eases toward
    /// curvyMaterialIncX.
    /// </summary>
    private void UpdateCurvyMaterials(float deltaValue)
    {
        if (timeTravel)
        {
            curvyMaterialIncY = Mathf.Lerp(curvyMaterialIncY, 1, Time.deltaTime * 10);
            curvedWorldController._V_CW_Bend_X = Mathf.Lerp(curvedWorldController._V_CW_Bend_X, 0, Time.deltaTime);
            curvedWorldController._V_CW_Bend_Y = Mathf.Cos(curvyMaterialIncY);
        }
        else
        {
            curvyMaterialIncY += deltaValue;
            curvedWorldController._V_CW_Bend_X = Mathf.Lerp(curvedWorldController._V_CW_Bend_X, curvyMaterialIncX, Time.deltaTime * 10);
            curvedWorldController._V_CW_Bend_Y = Mathf.Cos(curvyMaterialIncY) * 1f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameController.gameState != GameState.GameStarted)
        {
            return;
        }
        // Eases toward the GameController's speed. Below 50 frames per second the factor passes 1
        // and Lerp clamps it, so speed jumps straight to the target.
        speed = Mathf.Lerp(speed, gameController.GroundSpeed, Time.deltaTime * 50);

        if (moveGround)
        {
            // Moves per frame, not per second: each frame steps speed units regardless of frame
            // time.
            groundsHolder.Translate(-Vector3.forward * speed);
            if (timeTravel && timeTravelTunnelObj != null)
            {
                // Moves the tunnel along with the grounds, in the holder's local forward
                // direction.
                timeTravelTunnelObj.transform.Translate(-groundsHolder.InverseTransformDirection(Vector3.forward) * speed);
            }
        }
    }

    void FixedUpdate()
    {
        if (GameController.gameState != GameState.GameStarted)
        {
            return;
        }
        // Inside FixedUpdate, Time.deltaTime is the fixed step; for example, speed 0.5 and a 0.02
        // step add 16 × 0.02 × 0.5 = 0.16 m.
        distance += METERS_PER_UNIT * Time.deltaTime * speed;
        Debug.Log("Distance:" + distance);
        dummy.text = distance + "";
    }

    public void Recycle(Ground ground)
    {
        // The environment is read first because the ground may be destroyed below.
        EnvironmentController.Environment env = ground.Environment;
        if (dontDestroyGround)
        {
            // Keeps the passing ground by moving it under the next ground; this takes it out of
            // the holder, so the next ground becomes child 0.
            ground.transform.SetParent(GetNextGround().transform);
        }
        else
        {
            // Destroy is deferred to the end of the frame, so the ground stays a child of the
            // holder until then.
            Destroy(ground.gameObject);
            ground = null;
            System.GC.Collect();
        }
        if(timeTravel)
        {
            // During time travel, only middle grounds of the current environment are placed and
            // environment changes wait.
            PlaceGround(currentEnvironment.GetGround());
        }
        else
        {
            //here the environment should change as soon as the end of the ground is reached
            //for the environment change there is an end ground as a vignette of a leaving ground
            if (env == NextEnvironment)
            {
                if(distance > maxEnvironmentDistance)
                {
                    // Once the budget is used up, GameController names the next environment and
                    // the setter applies it.
                    NextEnvironment = gameController.EnvironmentDistanceReached(CurrentEnvironment);
                }
            }
            else
            {
                // While grounds of the old environment are still recycling, the budget restarts
                // from the current distance; for example, at 1000 m with a next MaxDistance of 500
                // it becomes 1450.
                maxEnvironmentDistance = distance + (nextEnvironment.MaxDistance * 0.9f);
            }

            if (CurrentEnvironment != NextEnvironment)
            {
                Debug.Log("cur env != next env");
                //time to create end prefab
                Ground gndLast = GetLastGround();
                // A switch takes two recycles. First an end ground of the old environment is
                // placed; then, once that end ground is the last one, a start ground of the new
                // environment is placed.
                if (gndLast.GroundType != EnvironmentController.GroundType.End)
                {
                    Debug.Log("last ground != end");
                    //create end here
                    PlaceGround(currentEnvironment.GetEndGround());
                    Debug.Log("end created");
                }
                else
                {
                    //creat th starting for the new ground and recylce
                    //the environment end ground is no longer required
                    currentEnvironment = nextEnvironment;
                    PlaceGround(currentEnvironment.GetStartGround());
                    // The newly current environment gets the difficulty so that its GetGround
                    // picks at that level.
                    currentEnvironment.SetDifficultyLevel(difficultyLevel);
                    Debug.Log("start ground created ");
                }
            }
            else
            {
                PlaceGround(currentEnvironment.GetGround());
            }
        }
    }

    public void BeginTimeTravel(bool immediate)
    {
        this.timeTravel = true;
        this.dontDestroyGround = true;
        // Grounds already near the player are cleared of obstacles; the static switches then hide
        // the holders on every ground.
        GetCurrentGround().EnableObstacles(false);
        GetNextGround().EnableObstacles(false);
        Ground.EnableAllPowerUps(false);
        Ground.EnableAllObstacles(false);
        Vector3 pos = Vector3.zero;
        if(!immediate)
        {
            // When not immediate, the tunnel appears at the next ground's position instead of at
            // the origin.
            pos = GetNextGround().transform.position;
        }
        timeTravelTunnelObj = Instantiate(timeTravelTunnel, pos, Quaternion.identity) as GameObject;
    }

    public void EndTimeTravel()
    {
        // Needs BeginTimeTravel to have made the tunnel; parenting it to the next ground lets it
        // scroll away with that ground.
        timeTravelTunnelObj.transform.SetParent(GetNextGround().transform);
        this.timeTravel = false;
        this.dontDestroyGround = false;
        Ground.EnableAllPowerUps(true);
        Ground.EnableAllObstacles(true);
        // The current ground stays without obstacles after the global switch turns them back on.
        GetCurrentGround().EnableObstacles(false);
    }
    

    public void ChangeEnvironment(EnvironmentController.Environment environment)
    {
        nextEnvironment = currentEnvironment = environments[environment];
        // Destroy is deferred, so DetachChildren is needed to empty the holder now; PlaceGround
        // then finds no last ground and starts again at startPos.
        for (int i = 0; i < groundsHolder.childCount; i++)
        {
            Destroy(groundsHolder.GetChild(i).gameObject);
        }
        groundsHolder.DetachChildren();
        groundsHolder.position = Vector3.zero;
        for(int i=0;i<activeGrounds;i++)
        {
            PlaceGround(currentEnvironment.GetGround());
        }
        // Starts a new distance budget of 90% of the environment's MaxDistance from here.
        maxEnvironmentDistance = distance + (nextEnvironment.MaxDistance * 0.9f);
    }
    
    public void GenerateObstacleFree(int count)
    {
        obstacleFreeGroundCount = count;
    }

    private void PlaceGround(Ground ground)
    {
        Ground groundLast = GetLastGround();
        if(groundLast == null)
        {
            ground.transform.position = startPos;
        }
        else
        {
            ground.transform.position = GetLastGround().transform.position;
            Vector3 prevSize = GetLastGround().GetBounds().bounds.size;
            Vector3 size = ground.GetBounds().bounds.size;
            // Moves forward by half of each ground's depth, less 0.2 of overlap, along the new
            // ground's own z axis; for example, depths 20 and 30 give 10 + 15 − 0.2 = 24.8.
            ground.transform.Translate(0, 0, prevSize.z * .5f + size.z * .5f - 0.2f);
        }
        // Parenting after positioning keeps the world position and makes this ground the new last
        // child.
        ground.transform.SetParent(groundsHolder);
        if(obstacleFreeGroundCount > 0)
        {
            ground.EnableObstacles(false);
            obstacleFreeGroundCount--;
        }
    }

    public Ground GetCurrentGround()
    {
        // Child 0 is the oldest ground still in the holder. These getters throw if there are fewer
        // than 1, 2 or 3 children respectively.
        return groundsHolder.GetChild(0).GetComponent<Ground>();
    }

    public Ground GetNextGround()
    {
        return groundsHolder.GetChild(1).GetComponent<Ground>();
    }

    public Ground GetNextNextGround()
    {
        return groundsHolder.GetChild(2).GetComponent<Ground>();
    }

    public Ground GetLastGround()
    {
        if (groundsHolder.childCount > 0)
        {
            return groundsHolder.GetChild(groundsHolder.childCount - 1).GetComponent<Ground>();
        }
        else
        {
            return null;
        }
    }


    public static void EnableSounds(bool enable)
    {
        instance.soundEnabled = enable;
    }

    public Vector2 GetLimits()
    {
        return limits;
    }

    /// <summary>
    /// Must be run with StartCoroutine; it waits delayTime seconds and then sets the flag.
    /// </summary>
    public IEnumerator DontDestroyGround(bool destroy, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        DontDestroyGround(destroy);
    }

    public void DontDestroyGround(bool destroy)
    {
        // A true argument keeps recycled grounds, because the parameter sets dontDestroyGround
        // directly.
        this.dontDestroyGround = destroy;
    }

}
