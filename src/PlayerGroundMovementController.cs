/*
 * Drives the player's ground movement. Update eases x toward a lane, FixedUpdate runs the jump arc
 * and slide timing through the rigidbody, and both cross-fade the character's Animator. The input
 * methods (Jump, Slide, LaneChangeLeft/Right) mostly set flags and targets, and the per-frame
 * methods act on them. ObstacleActionEnter stores an action and an optional snap position, which
 * choose the next jump variant. HandleObstacleEnter/Exit report whether the current movement
 * clears an obstacle. Collision and trigger callbacks keep onGround and laneBlock up to date, and
 * GameController is told when each movement state is entered and exited.
 */
using UnityEngine;

public class PlayerGroundMovementController : MonoBehaviour {
	/// <summary>
	/// This is a squared distance, so the player snaps to an animation position only when closer
	/// than 10 units.
	/// </summary>
	private const float ANIMATE_ON_POSITION_SQR_DISTANCE_THRESHOLD = 100f;

	/// <summary>
	/// Each height is added to the player's y at jump start to give groundJumpHeight, the point
	/// where the rise ends.
	/// </summary>
	private const float MAX_NORMAL_JUMP_HEIGHT = 2.0f;
	private const float MAX_SOMERSAULT_JUMP_HEIGHT = 2.0f;
	private const float MAX_HAND_OVER_BLOCK_JUMP_HEIGHT = 1.0f;

	/// <summary>
	/// Multiplied by Time.smoothDeltaTime to form the lane Lerp factor in Update.
	/// </summary>
	private const float LANE_SHIFT_SPEED = 12.5f;

	/// <summary>
	/// A slide lasts this many seconds, and each Slide call during a slide pushes the end to now
	/// plus this.
	/// </summary>
	private const float MAX_SLIDE_TIME = 1.5f;

	//State names
	private const string RUN_STATE = "run";
	
	private const string HOVER_START_STATE = "hover_start";
	private const string HOVER_END_STATE = "hover_end";
	
	private const string JUMP_NORMAL_STATE = "jump_normal";
	private const string JUMP_SOMERSAULT_STATE = "jump_somersault";
	private const string JUMP_HAND_OVER_BLOCK_STATE = "jump_hand_over_block";
	
	private const string SLIDE_START_NORMAL_STATE = "slide_start_normal";
	private const string SLIDE_START_ROLL_STATE = "slide_start_roll";
	private const string SLIDE_MIDDLE_STATE = "slide_middle";
	private const string SLIDE_END_STATE = "slide_end";
	
	private const string SIDE_HIT_STATE = "side_hit";
	private const string LEAN_LEFT_STATE = "lean_left";
	private const string LEAN_RIGHT_STATE = "lean_right";
	private const string HINDER_STATE = "hinder";

	private const string TIME_TRAVEL_FALL_STATE = "time_travel_fall";

	public enum PlayerState {
			Run,
			JumpNormal,
			JumpSomerSault,
			JumpHandOverBlock,
			Slide
		};

	private GameController gameController;
	/// <summary>
	/// The variant of the latest jump. It stays set after landing until the next Jump or Reset, and
	/// the obstacle handlers read it.
	/// </summary>
	private PlayerGroundMovementController.PlayerState jumpState;
	private PlayerController playerController;
	/// <summary>
	/// Set by ObstacleActionEnter and chooses the next jump variant; landing, Reset and
	/// ObstacleActionExit return it to JumpNormal.
	/// </summary>
	private ObstacleAction.ObstacleActionType obstacleAction;
	/// <summary>
	/// When true, the next Jump may snap the player to animationPosition; every Jump clears it.
	/// </summary>
	private bool animateOnPosition;
	private Transform animationPosition;
	private Vector3 initPos;
	/// <summary>
	/// groundPosY is the y at startup, the height the fall retardation is measured from.
	/// </summary>
	private float groundPosY, jumpPosY;

	/// <summary>
	/// All three are set during a hand-over-block jump and cleared by its landing or by Reset.
	/// </summary>
	private bool freezeLaneSwitch;
	private bool freezeJump;
	private bool freezeSlide;

	
	/// <summary>
	/// currentLane is the lane last reached and newLane is the target Update moves toward; they
	/// differ while a shift is in progress.
	/// </summary>
	private PlayerBounds.Lane currentLane = PlayerBounds.Lane.Middle;
	private PlayerBounds.Lane newLane = PlayerBounds.Lane.Middle;
	/// <summary>
	/// A lane block trigger raises laneBlock and the next Update consumes it; laneSwitchPending
	/// rejects lane input until the target lane is reached.
	/// </summary>
	private bool laneBlock;
	private bool laneSwitchPending;

	public PlayerBounds playerBounds;
	private bool playerCollidingCameraBoundsLeft;
	private bool playerCollidingCameraBoundsRight;
	
	private float xMovementVelocity;

	/// <summary>
	/// jump is the rising phase and jumped the falling phase until ground contact; both false means
	/// running or sliding.
	/// </summary>
	private bool jump;
	private bool jumped;
	private bool onGround;
	private Rigidbody rigidbody;

	private float groundJumpHeight;
	private float slideEndTime;
	private bool playerNearTurnPoint;
	

	public bool IsPlayerNearTurnPoint {
		get { return playerNearTurnPoint; }
	}

	/// <summary>
	/// groundPosY and initPos come from the position at startup, and Reset returns the player to
	/// initPos.
	/// </summary>
	void Start() {
		playerController = GetComponent<PlayerController>();
		rigidbody = GetComponent<Rigidbody>();
		gameController = GameObject.FindGameObjectWithTag (GameController.TAG).GetComponent<GameController>();
		groundPosY = transform.position.y;
		jumpPosY = (transform.position + (transform.up * MAX_NORMAL_JUMP_HEIGHT)).y;
		initPos = transform.position;
	}


	private Animator characterAnimator;
	private float timeExpired;
	private float startTime;

	private bool Hover {
		get {
			return characterAnimator.GetBool("hover");
		}
		set {
			characterAnimator.SetBool("hover", value);
		}
	}

	/// <summary>
	/// On first activation OnEnable runs before Start, while playerController is still null, so the
	/// Animator is only cached by a later UpdateCharacter call or re-enable.
	/// </summary>
	void OnEnable() {
		UpdateCharacter();
	}

	/// <summary>
	/// Call this again after the character changes, since every animation call goes through the
	/// cached Animator.
	/// </summary>
	public void UpdateCharacter() {
		if (playerController != null) {
			characterAnimator = playerController.CurrentCharacter.GetAnimator();			
		}
	}

	/// <summary>
	/// Maps the current layer-0 animator state to a PlayerState. All four slide states map to
	/// Slide, and any unlisted state, such as lean or hinder, falls back to Run.
	/// </summary>
	private PlayerState GetPlayerState() {
		PlayerState state = PlayerState.Run;

		if (characterAnimator.GetCurrentAnimatorStateInfo (0).IsName(RUN_STATE)) {
			//Run
			state = PlayerState.Run;
		} else if (characterAnimator.GetCurrentAnimatorStateInfo (0).IsName(JUMP_NORMAL_STATE)) {
			//Jump
			state = PlayerState.JumpNormal;
		} else if (characterAnimator.GetCurrentAnimatorStateInfo (0).IsName(JUMP_SOMERSAULT_STATE)) {
			//Jump Spin
			state = PlayerState.JumpSomerSault;
		} else if (characterAnimator.GetCurrentAnimatorStateInfo (0).IsName(JUMP_HAND_OVER_BLOCK_STATE)) {
			//Jump Hand over
			state = PlayerState.JumpHandOverBlock;
		} else if (characterAnimator.GetCurrentAnimatorStateInfo (0).IsName(SLIDE_START_NORMAL_STATE)) {
			//Slide Start
			state = PlayerState.Slide;
		} else if (characterAnimator.GetCurrentAnimatorStateInfo (0).IsName(SLIDE_START_ROLL_STATE)) {
			//Slide Start
			state = PlayerState.Slide;
		} else if (characterAnimator.GetCurrentAnimatorStateInfo (0).IsName(SLIDE_MIDDLE_STATE)) {
			//Slide Middle
			state = PlayerState.Slide;
		} else if (characterAnimator.GetCurrentAnimatorStateInfo (0).IsName(SLIDE_END_STATE)) {
			//Slide End
			state = PlayerState.Slide;
		}
		
		return state;
	}

	/// <summary>
	/// A kinematic rigidbody ignores velocity, so jumps and falls freeze while paused.
	/// </summary>
	public void Pause(bool pause) {
		rigidbody.isKinematic = pause;
	}

	void Update() {
		if (GameController.gameState != GameState.GameStarted) {
			return;
		}

		//Handle lane block
		if (laneBlock) {
			PlayerBounds.Lane temp = newLane;
			newLane = currentLane;
			currentLane = temp;
			laneBlock = false;
			laneSwitchPending = true;
		}



		Vector3 currentPosition = transform.position;
		Vector3 targetPosition = currentPosition;

		// Only x follows the lane; y and z are left to physics.
		switch (newLane) {
		case PlayerBounds.Lane.Left:
			targetPosition = playerBounds.LeftLane();
			break;
		case PlayerBounds.Lane.Middle:
			targetPosition = playerBounds.MiddleLane();
			break;
		case PlayerBounds.Lane.Right:
			targetPosition = playerBounds.RightLane();
			break;
		}

		// Lerp factor example: at 60 fps smoothDeltaTime is about 0.0167, giving about 0.21, so
		// roughly a fifth of the remaining gap closes each frame and the approach slows near the
		// target.
		transform.position = new Vector3(Mathf.Lerp(currentPosition.x, targetPosition.x, Time.smoothDeltaTime * LANE_SHIFT_SPEED), currentPosition.y, currentPosition.z);

		// Being within 0.1 units counts as arrival; this is the only place that ends a pending
		// lane switch.
		if (Mathf.Abs (transform.position.x - targetPosition.x) < 0.1f) {
			currentLane = newLane;
			if (laneSwitchPending) {
				laneSwitchPending = false;
			}
		}
	}

	void FixedUpdate() {
		if (GameController.gameState != GameState.GameStarted) {
			return;
		}

		// Rising phase. A slide request ends the rise at once, so the player starts falling.
		if (jump) {
			if (slide) {
				jump = false;
				jumped = true;
			} else {
				// Example: a normal jump from y 0 gives groundJumpHeight 2, so the target velocity
				// is up times 10. With a 0.02 s fixed step the Slerp factor is 2, which Slerp
				// clamps to 1, so velocity jumps straight to the target. The target shrinks as
				// height grows, and the rise ends 0.2 units below the top.
				float groundJumpDiff = groundJumpHeight - transform.position.y;
				if (groundJumpDiff < 0.2f) {
					jump = false;
					jumped = true;
				} else {
					rigidbody.velocity = Vector3.Slerp(rigidbody.velocity, transform.up * groundJumpDiff * 5, Time.fixedDeltaTime * 100);
				}
			}
		}
		else if (jumped) {
			// On landing, velocity is cleared and the jump state is reported as exited before a
			// buffered slide may start.
			if (onGround) {
				jumped = false;
				rigidbody.velocity = Vector3.zero;
				
				gameController.PlayerExitState(jumpState);

				//Snap to ground
				transform.position = new Vector3(transform.position.x, 0, 0);

				// Each jump uses up the obstacle action, so the next jump is normal unless
				// ObstacleActionEnter sets another.
				obstacleAction = ObstacleAction.ObstacleActionType.JumpNormal;

				//Check to see if player slide before landing. Then initiate slide on land
				if (slide) {
					slideEndTime = Time.time + MAX_SLIDE_TIME;
					characterAnimator.CrossFade(SLIDE_START_ROLL_STATE, 0.2f);
					gameController.PlayerEnterState (PlayerState.Slide);
				}

				// Undoes the freezes Jump set for a hand-over-block jump.
				if (jumpState == PlayerState.JumpHandOverBlock) {
					freezeJump = false;
					freezeLaneSwitch = false;
					freezeSlide = false;
				}
			}
			else {
				// Falling phase: each step, velocity loses up times the height above groundPosY
				// times the factor. For example, at 1.8 units with 0.25 it drops by 0.45, so the
				// pull is strongest high in the arc.
				float groundJumpDiff = transform.position.y - groundPosY;
				float retardationFactor = 0.25f;

				//Increased factor for retardation of fall if player slides during jump.
				if (slide) {
					retardationFactor = 2f;
				}
				//Retarding player jump/fall at the end of arc
				rigidbody.velocity += -transform.up * groundJumpDiff * retardationFactor;
			}
		} else {
			// Neither rising nor falling: ends an expired slide, and keeps the player pressed down
			// when it is not touching ground.
			if (slide) {
				if (Time.time > slideEndTime) {
					slide = false;
					gameController.PlayerExitState (PlayerState.Slide);
					// If the animator is already back in run, slide_end is not played.
					if (GetPlayerState () != PlayerState.Run) {
						characterAnimator.CrossFade(SLIDE_END_STATE, 0.0f);
					}
				}
			}

			if (!onGround) {
				// Velocity is set, not added, so the fall speed stays constant at 10.
				rigidbody.velocity = -transform.up * 10f;
			}
		}
	}

	/// <summary>
	/// Needs characterAnimator to be set. laneSwitchPending stays true until Update brings the
	/// player to the middle lane, so lane input is ignored until then.
	/// </summary>
	public void Reset() {
		//Run
		characterAnimator.CrossFade(RUN_STATE, 0f);
		jump = false;
		jumped = false;
		slide = false;
		newLane = PlayerBounds.Lane.Middle;
		laneSwitchPending = true;
		obstacleAction = ObstacleAction.ObstacleActionType.JumpNormal;
		animateOnPosition = false;
		transform.position = initPos;

		freezeJump = false;
		freezeLaneSwitch = false;
		freezeSlide = false;

		jumpState = PlayerGroundMovementController.PlayerState.JumpNormal;

		rigidbody.velocity = Vector3.zero;
	}

	/// <summary>
	/// Ignored while off the ground, mid-jump or frozen, and a running slide is cancelled. The
	/// variant comes from obstacleAction and animateOnPosition, groundJumpHeight is the current y
	/// plus the variant's height, and the chosen jumpState is reported to GameController at the
	/// end.
	/// </summary>
	public void Jump() {
		if (!onGround) {
			return;
		}

		if (jump || jumped) {
			return;
		}

		if (freezeJump) {
			return;
		}

		if (slide) {
			slide = false;
		}

		jump = true;
		jumped = false;
		rigidbody.velocity = Vector3.zero;
		if (obstacleAction == ObstacleAction.ObstacleActionType.JumpSomersault) {
			if (!animateOnPosition) {
				characterAnimator.CrossFade(JUMP_SOMERSAULT_STATE, 0f);
				groundJumpHeight = rigidbody.transform.position.y + MAX_SOMERSAULT_JUMP_HEIGHT;
				jumpState = PlayerGroundMovementController.PlayerState.JumpSomerSault;
			} else {
				// Snaps only when within 10 units (squared 100) of the animation position; farther
				// away it falls back to a normal jump.
				if ((animationPosition.position - transform.position).sqrMagnitude < ANIMATE_ON_POSITION_SQR_DISTANCE_THRESHOLD) {
					//Make sure player on lane
					transform.position = animationPosition.position;
					characterAnimator.CrossFade(JUMP_SOMERSAULT_STATE, 0f);
					groundJumpHeight = rigidbody.transform.position.y + MAX_SOMERSAULT_JUMP_HEIGHT;
					jumpState = PlayerGroundMovementController.PlayerState.JumpSomerSault;
					
				} else {
					characterAnimator.CrossFade(JUMP_NORMAL_STATE, 0f);
					groundJumpHeight = rigidbody.transform.position.y + MAX_NORMAL_JUMP_HEIGHT;
					jumpState = PlayerGroundMovementController.PlayerState.JumpNormal;
				}
			}
		} else if (obstacleAction == ObstacleAction.ObstacleActionType.JumpHandOverBlock) {
			if (!animateOnPosition) {
				Debug.Log("dont animate on pos :" + animationPosition + " trans:" + transform);
				characterAnimator.CrossFade(JUMP_HAND_OVER_BLOCK_STATE, 0f);
				groundJumpHeight = rigidbody.transform.position.y + MAX_HAND_OVER_BLOCK_JUMP_HEIGHT;
				jumpState = PlayerGroundMovementController.PlayerState.JumpHandOverBlock;
			} else {
				// Hand-over-block also requires the animation position to have a smaller z than
				// the player; otherwise a normal jump is done.
				if (animationPosition.position.z < transform.position.z) {
					if ((animationPosition.position - transform.position).sqrMagnitude < ANIMATE_ON_POSITION_SQR_DISTANCE_THRESHOLD) {
						//Make sure player on lane
						transform.position = animationPosition.position;
						characterAnimator.CrossFade(JUMP_HAND_OVER_BLOCK_STATE, 0f);
						groundJumpHeight = rigidbody.transform.position.y + MAX_HAND_OVER_BLOCK_JUMP_HEIGHT;
						jumpState = PlayerGroundMovementController.PlayerState.JumpHandOverBlock;
					} else {
						//Hit player on back before intended animate position, do normal jump
						characterAnimator.CrossFade(JUMP_NORMAL_STATE, 0f);
						groundJumpHeight = rigidbody.transform.position.y + MAX_NORMAL_JUMP_HEIGHT;
						jumpState = PlayerGroundMovementController.PlayerState.JumpNormal;
					}
				} else {
					//Hit player in median animate postion, do normal jump
					characterAnimator.CrossFade(JUMP_NORMAL_STATE, 0f);
					groundJumpHeight = rigidbody.transform.position.y + MAX_NORMAL_JUMP_HEIGHT;
					jumpState = PlayerGroundMovementController.PlayerState.JumpNormal;
				}
			}

			// Hand-over-block locks jump, lane change and slide until FixedUpdate sees the
			// landing.
			if (jumpState == PlayerGroundMovementController.PlayerState.JumpHandOverBlock) {
				freezeJump = true;
				freezeLaneSwitch = true;
				freezeSlide = true;
			}
		} else {
			// Random.Range with ints excludes the upper bound, so this returns 0 or 1. The 50/50
			// pick changes only the animation; height and state stay normal.
			if (Random.Range(0, 2) == 0) {
				characterAnimator.Play(JUMP_NORMAL_STATE, 0, 0f);
			} else {
				characterAnimator.Play(JUMP_SOMERSAULT_STATE, 0, 0f);
			}
			groundJumpHeight = rigidbody.transform.position.y + MAX_NORMAL_JUMP_HEIGHT;
			jumpState = PlayerGroundMovementController.PlayerState.JumpNormal;
		}

		// Cleared so that snapping happens at most once per ObstacleActionEnter.
		animateOnPosition = false;
		gameController.PlayerEnterState (jumpState);
	}

	private bool slide;

	/// <summary>
	/// During a jump or fall this only buffers the slide, which FixedUpdate uses to cut the rise,
	/// fall faster and roll into a slide on landing. While already sliding it extends the end time.
	/// A new ground slide needs ground contact.
	/// </summary>
	public void Slide() {
		if (freezeSlide) {
			return;
		}

		if (jump || jumped) {
			slide = true;
		} else {
			if (slide) {
				slideEndTime = Time.time + MAX_SLIDE_TIME;
			} else {
				if (!onGround) {
					return;
				}
				slide = true;
				slideEndTime = Time.time + MAX_SLIDE_TIME;
				Debug.Log ("Slide");
				characterAnimator.Play (SLIDE_START_NORMAL_STATE, 0, 0f);
				gameController.PlayerEnterState (PlayerState.Slide);
			}
		}
	}

	/// <summary>
	/// Left goes to Middle and Middle to Right. The target lane changes even while jumping or
	/// sliding; only the lean animation is skipped then. Rejected when frozen, already targeting
	/// Right, or while a switch is pending.
	/// </summary>
	public void LaneChangeRight() {
		if (freezeLaneSwitch) {
			return;
		}

		if (newLane == PlayerBounds.Lane.Right) {
			return;
		}
		if (laneSwitchPending) {
			return;
		}

		if (newLane == PlayerBounds.Lane.Left) {
			newLane = PlayerBounds.Lane.Middle;
		} else {
			newLane = PlayerBounds.Lane.Right;
		}


		if (jump || jumped || slide) {
			return;
		}
		
		characterAnimator.CrossFade (LEAN_RIGHT_STATE, 0f);
	}

	public void LaneChangeLeft() {
		if (freezeLaneSwitch) {
			return;
		}

		if (newLane == PlayerBounds.Lane.Left) {
			return;
		}
		if (laneSwitchPending) {
			return;
		}

		if (newLane == PlayerBounds.Lane.Right) {
			newLane = PlayerBounds.Lane.Middle;
		} else {
			newLane = PlayerBounds.Lane.Left;
		}


		if (jump || jumped || slide) {
			return;
		}
		
		characterAnimator.CrossFade (LEAN_LEFT_STATE, 0f);
	}

	/// <summary>
	/// Returns whether the current movement clears the obstacle. Jumpable is cleared while rising
	/// or falling. Pit is cleared only when both obstacleAction and jumpState are hand-over-block.
	/// Slidable is cleared while the slide flag is set. Block is never cleared. Hinder cancels the
	/// slide, plays the hinder animation and is not cleared. Types not listed return true.
	/// </summary>
	public bool HandleObstacleEnter(Obstacle.ObstacleType obstacleType) {
		switch (obstacleType) {
			case Obstacle.ObstacleType.Jumpable:
				if (jump || jumped) {
					return true;
				}
				//No need to reach in this if block
				if (obstacleAction == ObstacleAction.ObstacleActionType.JumpHandOverBlock) {
					if (jumpState == PlayerGroundMovementController.PlayerState.JumpHandOverBlock) {
						if (jump || jumped) {
							return true;
						}
					}
				}

				return false;
			case Obstacle.ObstacleType.Block:
				return false;
			case Obstacle.ObstacleType.Hinder:
				slide = false;
				characterAnimator.CrossFade(HINDER_STATE, 0f);
				return false;
			case Obstacle.ObstacleType.Pit:
				if (obstacleAction == ObstacleAction.ObstacleActionType.JumpHandOverBlock) {
					if (jumpState == PlayerGroundMovementController.PlayerState.JumpHandOverBlock) {
						return true;
					}
				}
				return false;
			case Obstacle.ObstacleType.Slidable:
				if (slide) {
					return true;
				}
				return false;
		}
		return true;
	}

	public PlayerBounds.Lane GetCurrentLane() {
		return currentLane;
	}

	public PlayerBounds.Lane GetNewLane() {
		return newLane;
	}


	/// <summary>
	/// Gives the same answers as HandleObstacleEnter, except that Hinder has no side effect and
	/// Jumpable is also cleared when both obstacleAction and jumpState are hand-over-block, even
	/// when not jumping.
	/// </summary>
	public bool HandleObstacleExit(Obstacle.ObstacleType obstacleType) {
		switch (obstacleType) {
			case Obstacle.ObstacleType.Block:
				return false;
			case Obstacle.ObstacleType.Pit:
				if (obstacleAction == ObstacleAction.ObstacleActionType.JumpHandOverBlock) {
					if (jumpState == PlayerGroundMovementController.PlayerState.JumpHandOverBlock) {
						return true;
					}
				}
				return false;
			case Obstacle.ObstacleType.Jumpable:
				if (jump || jumped) {
					return true;
				}
				//No need to reach in this if block
				if (obstacleAction == ObstacleAction.ObstacleActionType.JumpHandOverBlock) {
					if (jumpState == PlayerGroundMovementController.PlayerState.JumpHandOverBlock) {
						return true;
					}
				}
				return false;
			case Obstacle.ObstacleType.Hinder:
				return false;
			case Obstacle.ObstacleType.Slidable:
				if (slide) {
					return true;
				}
				return false;
		}
		return true;
	}

	/// <summary>
	/// Stores what the next Jump uses; animationPosition must be non-null whenever
	/// animateOnPosition is true, since Jump reads its position.
	/// </summary>
	public void ObstacleActionEnter(ObstacleAction.ObstacleActionType obstacleAction, bool animateOnPosition, Transform animationPosition) {
		this.obstacleAction = obstacleAction;
		this.animateOnPosition = animateOnPosition;
		this.animationPosition = animationPosition;
	}

	/// <summary>
	/// Only the three jump action types revert to JumpNormal; any other type leaves obstacleAction
	/// unchanged.
	/// </summary>
	public void ObstacleActionExit(ObstacleAction.ObstacleActionType obstacleAction) {
		switch (obstacleAction) {
			case ObstacleAction.ObstacleActionType.JumpNormal:
			case ObstacleAction.ObstacleActionType.JumpSomersault:
			case ObstacleAction.ObstacleActionType.JumpHandOverBlock:
				this.obstacleAction = ObstacleAction.ObstacleActionType.JumpNormal;
				break;
		}
	}

	/// <summary>
	/// Changes the animation only; movement flags are not touched.
	/// </summary>
	public void PlayerDoingTimeTravel(bool active) {
		if (active) {
			characterAnimator.CrossFade(TIME_TRAVEL_FALL_STATE, 0f);
		} else {
			characterAnimator.CrossFade(RUN_STATE, 0f);
		}
	}
	
	/// <summary>
	/// Stay fires every physics step during contact, so onGround keeps being refreshed while
	/// contact lasts.
	/// </summary>
	void OnCollisionStay(Collision collision) {
		if (collision.gameObject.tag == Ground.GROUND_TAG) {
			onGround = true;
		}
	}

	void OnCollisionExit(Collision collision) {
		if (collision.gameObject.tag == Ground.GROUND_TAG) {
			onGround = false;
		}
	}

	/// <summary>
	/// Update consumes the flag, so only entry matters; an exit clears the flag if Update has not
	/// consumed it yet.
	/// </summary>
	void OnTriggerEnter(Collider collider) {
		if (collider.gameObject.tag == PlayerBounds.LAN_BLOCK_TAG) {
			laneBlock = true;
		}
	}

	void OnTriggerExit(Collider collider) {
		if (collider.gameObject.tag == PlayerBounds.LAN_BLOCK_TAG) {
			laneBlock = false;
		}
	}
}
