/*
 * Runs the player's glider sequence: take-off, a climb to a fixed height, steering between three
 * lanes, and a landing back at the starting height. ActivateGlider(true) registers a ground-enter
 * callback with PlayerBounds and starts the take-off. ActivateGlider(false) arms the landing,
 * which begins only once the bounds report an obstacle-free Ground piece. Update drives position
 * from these flags: the climb starts when the animator reaches the gliding state, lane steering
 * runs while in the air, and the descent ends by restoring the rigidbody, informing the
 * GameController and unregistering the callback.
 */
using UnityEngine;

public class PlayerGliderController : MonoBehaviour {

    public enum PlayerState
    {
        CatchingGlider,
        Gliding,
        LeavingGlider
    };

	/// <summary>
	/// Absolute world y to climb to, not an offset from the starting height.
	/// </summary>
	private const float GLIDER_MAX_HEIGHT = 8.0f;
    /// <summary>
    /// Lerp speed factors: each frame moves smoothDeltaTime times this factor of the remaining gap.
    /// </summary>
    private const float TAKEOFF_LAND_SPEED = 3.0f;
    private const float LANE_SHIFT_SPEED = 3.5f;

    private const string RUN_STATE = "run";
    private const string TAKEOFF_GLIDER_STATE = "glider_take_off";
    private const string LAND_GLIDER_STATE = "glider_land";
    private const string GLIDING_STATE = "glider_idle";
    private const string BANK_LEFT_STATE = "glider_bank_left";
    private const string BANK_RIGHT_STATE = "glider_bank_right";

    private PlayerController playerController;
    private GameController gameController;

    private Animator characterAnimator;
    private PlayerBounds.Lane currentLane = PlayerBounds.Lane.Middle;
    private PlayerBounds.Lane newLane = PlayerBounds.Lane.Middle;

    [SerializeField]
    private PlayerBounds playerBounds;

	private float initHeight;
	
    private bool gliderActive;
	private bool inAir = false;
	private bool landSafe;
	private bool takeOff = false;
    private bool gliderObjOn;

    private Rigidbody rigidbody;
    private bool isKinematic;

    private bool landOnObstacleFree;

    void Start () {

        playerController = GetComponent<PlayerController>();
        gameController = GameObject.FindGameObjectWithTag(GameController.TAG).GetComponent<GameController>();
        
        rigidbody = GetComponent<Rigidbody>();
        // The rigidbody's kinematic flag at start, restored on landing after TakeOff forces it on.
        isKinematic = rigidbody.isKinematic;

		initHeight = transform.position.y;
    }

    /// <summary>
    /// On first activation OnEnable runs before Start, while playerController is still null, so
    /// this first call leaves the animator unset.
    /// </summary>
    void OnEnable()
    {
        UpdateCharacter();
    }

    public void UpdateCharacter()
    {
        if (playerController != null)
        {
            characterAnimator = playerController.CurrentCharacter.GetAnimator();
        }
    }

    public void Pause(bool pause)
    {
    }

    void Update () {
        
        if (GameController.gameState != GameState.GameStarted)
        {
            return;
        }

        if (!gliderObjOn)
		{
			return;
		}
        if (characterAnimator.GetCurrentAnimatorStateInfo(0).IsName(GLIDING_STATE))
        {
            if (!inAir && gliderActive)
            {
                // Climb example: at 60 frames per second the factor is about 0.05, so from y 0 the
                // first frame rises about 0.4 of the 8-unit gap. inAir becomes true once y is
                // within 0.1 of the maximum.
                transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, GLIDER_MAX_HEIGHT, transform.position.z), Time.smoothDeltaTime * TAKEOFF_LAND_SPEED);
                if (GLIDER_MAX_HEIGHT - transform.position.y < 0.1f)
                {
                    inAir = true;
                }
            }
        }
        Debug.Log("Trying takeoff");
        // The descent needs both an obstacle-free ground contact after deactivation (landSafe) and
        // the glider turned off.
        if (landSafe && !gliderActive)
		{

            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, initHeight, transform.position.z), Time.smoothDeltaTime * TAKEOFF_LAND_SPEED);
            Debug.Log("takingoff");
			// Landing completes once y is within 0.1 above initHeight; clearing gliderObjOn then
			// makes Update return early until the next take-off.
			if ((transform.position.y - initHeight) < 0.1f)
		    {
                inAir = false;
				takeOff = false;
                rigidbody.isKinematic = isKinematic;
                characterAnimator.CrossFade(LAND_GLIDER_STATE, 0);
                gameController.PlayerEnterState(PlayerState.LeavingGlider);
                landSafe = false;

                gameController.SetGliderActive(false);
                gliderObjOn = false;
				
				// Run as a coroutine on this component because UnNotifyGroundEnter waits 0.1
				// seconds before removing the callback.
				StartCoroutine(playerBounds.UnNotifyGroundEnter(OnGroundEnter));
                Debug.Log("glider deactivated");
				
			}
		}

        if (inAir)
        {
		
			Vector3 currentPosition = transform.position;
            Vector3 targetPostion = currentPosition;
            switch (newLane)
            {
                case PlayerBounds.Lane.Left:
                    targetPostion = playerBounds.LeftLane();
                    break;
                case PlayerBounds.Lane.Middle:
                    targetPostion = playerBounds.MiddleLane();
                    break;
                case PlayerBounds.Lane.Right:
                    targetPostion = playerBounds.RightLane();
                    break;
                default:
                    break;
            }
            // Only x is eased toward the target lane marker; y and z keep this frame's values.
            transform.position = new Vector3(Mathf.Lerp(currentPosition.x, targetPostion.x, Time.smoothDeltaTime * LANE_SHIFT_SPEED), currentPosition.y, currentPosition.z);
            if (Mathf.Abs(transform.position.x - targetPostion.x) < 0.1f)
            {
                // currentLane catches up only once x is within 0.1 of the marker; lane changes
                // themselves step from newLane.
                currentLane = newLane;
            }
        }

	}

    public void Reset()
    {
    }

    public void LaneChangeRight()
    {
        // Steering is allowed only after take-off, while airborne, and before a safe landing spot
        // has been reached.
        if(!takeOff || landSafe || !inAir)
        {
            return;
        }
        if(newLane == PlayerBounds.Lane.Right)
        {
            return;
        }

        // Moves one lane per call: Left becomes Middle, and Middle becomes Right.
        if (newLane == PlayerBounds.Lane.Left)
        {
            newLane = PlayerBounds.Lane.Middle;
        }
        else
        {
            newLane = PlayerBounds.Lane.Right;
        }
        characterAnimator.CrossFade(BANK_RIGHT_STATE, 0.2f);
        Debug.Log("Changing to " + newLane + "glider active:" + gliderActive);
        
    }

    public void LaneChangeLeft()
    {
        if(!takeOff || landSafe || !inAir)
        {
            return;
        }
        if (newLane == PlayerBounds.Lane.Left)
        {
            return;
        }

        if (newLane == PlayerBounds.Lane.Right)
        {
            newLane = PlayerBounds.Lane.Middle;
        }
        else
        {
            newLane = PlayerBounds.Lane.Left;
        }
        characterAnimator.CrossFade(BANK_LEFT_STATE, 0.2f);
		
        Debug.Log("Changing to " + newLane + "glider active:" + gliderActive);
    }

    /// <summary>
    /// Deactivating does not land at once; it lets the next obstacle-free Ground entry set
    /// landSafe, which starts the descent in Update.
    /// </summary>
    public void ActivateGlider(bool active)
    {
        if (active)
        {
            landOnObstacleFree = false;
            playerBounds.NotifyGroundEnter(OnGroundEnter);
            TakeOff();
        }
        else
        {
            landOnObstacleFree = true;
        }
        gliderActive = active;
    }

    private void TakeOff()
    {
        Debug.Log("PlayerEntered Obstacle free ground");
        landSafe = false;
        takeOff = true;
        rigidbody.isKinematic = true;
        gliderObjOn = true;
        gameController.SetGliderActive(true);
        characterAnimator.CrossFade(TAKEOFF_GLIDER_STATE, 0);
        gameController.PlayerEnterState(PlayerState.CatchingGlider);
    }

    private void OnGroundEnter(Ground ground)
    {
        // Ground reported before deactivation is ignored, because landOnObstacleFree stays false
        // until ActivateGlider(false).
        if (ground.IsObstacleFree && landOnObstacleFree)
        {
            landSafe = true;
            takeOff = false;
        }
    }
}
