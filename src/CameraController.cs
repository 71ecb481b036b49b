using UnityEngine;

/*
 * This class controls the behaviour of the camera.Follows the player and shakes when player crashes.
 * Place script in Main Camera.
 */
public class CameraController : MonoBehaviour
{
	public const string TAG = "MainCamera"; //tag value of the gameobject placed in scene

	private const float MAX_HEIGHT = 8.0f; //maximum height that the camera can reach
	private const float MAX_LOW = 1f; //maximum lowest height that the camera can be at
	private const float PLAYER_FOLLOW_Y_SPEED = 5f; //speed of y coordinate following the player
	private const float PLAYER_FOLLOW_X_SPEED = 50f; //speed of x coordinate following the player
	private const float PLAYER_FOLLOW_Z_SPEED = 10f; //speed of z coordinate following the player

	//animation states used to animate the camera.Names | Placement in Mecanim has to match. 
	private const string IDLE_STATE = "idle";
	private const string CAMERA_SHAKE_STATE = "shake";
	private const string CAMERA_SLIDE_START_STATE = "slide_start";
	private const string CAMERA_SLIDE_END_STATE = "slide_end";
	private const string CAMERA_ROTATE_RIGHT_STATE = "rotate_right";
	private const string CAMERA_ROTATE_BACK_RIGHT_STATE = "rotate_back_right";
	private const string CAMERA_ROTATE_LEFT_STATE = "rotate_left";
	private const string CAMERA_ROTATE_BACK_LEFT_STATE = "rotate_back_left";
	private const string CAMERA_HOVER_FOCUS_START_STATE = "hover_board_focus_start";
	private const string CAMERA_HOVER_FOCUS_BACK_STATE = "hover_board_focus_back";
	private const string CAMERA_HOVER_ROTATE_RIGHT_STATE = "hover_rotate_right";
	private const string CAMERA_HOVER_ROTATE_BACK_RIGHT_STATE = "hover_rotate_back_right";
	private const string CAMERA_GLIDER_FOCUS_START_STATE = "glider_focus_start";
	private const string CAMERA_GLIDER_FOCUS_BACK_STATE = "glider_focus_back";
	private const string CAMERA_NEW_ENVIRONMENT_FLY_OVER_STATE = "new_environment_camera_fly_over";

	private const string CAMERA_TIME_TRAVEL_VIEW_START_STATE = "time_travel_start";
	private const string CAMERA_TIME_TRAVEL_VIEW_END_STATE = "time_travel_end";
	private const string CAMERA_TIME_TRAVEL_TUNNEL_STATE = "time_travel_tunnel";

	private const string CAMERA_PLAY_INTRO = "intro";
	private const string CAMERA_PLAY_INTRO_2 = "intro_2";

	private const float MAX_CAMERA_SHAKE_DURATION = 1f;

	private const float X_THRESHOLD = 2;

	private GameObject player; //the player object
	private GameState gameState; //current game state
	private Transform centerGround; //the ground object the player is currently on (at the center of the ground)

	private float maxHeight; //maximum height of the camera
	private float maxLow; //maximum low of the camera

	public Transform playerTransfom; //transform of player

	private float playerXDiff; //distance between x coordinate of player and camera position
	private float playerYDiff; //distance between y coordinate of player and camera position
	private float playerZDiff; //distance between z coordinate of player and camera position

	private Animator animator;//animation controller

	private float deltaTime;//time since the last frame

	private float cameraShakeDuration = 0;//time for the camera shake to end

	private bool slide = false, rotateRight = false, rotateLeft = false, 
		hoverFocus = false, hoverRotateRight = false, gliderFocus = false;

	public Transform coinFlyPoint;

	private Vector3 tempVector;


	/*
	 * Public getter to check if camera is shaking. 
	 */
	public bool IsCameraShaking { 
		// Stays true until one second after the latest ShakeCamera. With no shake yet the end time
		// is 0, so it is false once time has advanced.
		get {
			if (Time.time > cameraShakeDuration) {
				return false;
			} else {
				return true;
			}
		} 
	}


	/// <summary>
	/// Each toggle flag keeps repeated calls with the same value from restarting the transition,
	/// e.g. Slide(true) every frame plays slide_start once.
	/// </summary>
	public void Slide (bool start)
	{
		if (slide == start)
			return;
		
		if (start) {
			animator.CrossFade (CAMERA_SLIDE_START_STATE, 0.0f);
		} else {
			animator.CrossFade (CAMERA_SLIDE_END_STATE, 0.0f);
		}

		slide = start;
	}

	public void RotateRight (bool start)
	{
		if (rotateRight == start)
			return;
		if (start) {
			animator.CrossFade (CAMERA_ROTATE_RIGHT_STATE, 0.0f);
		} else {
			animator.CrossFade (CAMERA_ROTATE_BACK_RIGHT_STATE, 0.0f);
		}

		rotateRight = start;
	}

	public void RotateLeft (bool start)
	{
		if (rotateLeft == start)
			return;
		if (start) {
			animator.CrossFade (CAMERA_ROTATE_LEFT_STATE, 0.0f);
		} else {
			animator.CrossFade (CAMERA_ROTATE_BACK_LEFT_STATE, 0.0f);
		}
		rotateLeft = start;
	}

	public void HoverFocus (bool start)
	{
		if (hoverFocus == start)
			return;

		if (start) {
			animator.CrossFade (CAMERA_HOVER_FOCUS_START_STATE, 0.0f);
		} else {
			animator.CrossFade (CAMERA_HOVER_FOCUS_BACK_STATE, 0.0f);
		}

		hoverFocus = start;
	}

	public void GliderFocus (bool start)
	{
		if (gliderFocus == start)
			return;
		
		if (start) {
			animator.CrossFade (CAMERA_GLIDER_FOCUS_START_STATE, 0.0f);
		} else {
			animator.CrossFade (CAMERA_GLIDER_FOCUS_BACK_STATE, 0.0f);
		}

		gliderFocus = start;
	}

	public void HoverRotateRight (bool start)
	{
		if (hoverRotateRight == start)
			return;

		if (start) {
			animator.CrossFade (CAMERA_HOVER_ROTATE_RIGHT_STATE, 0.0f);
		} else {
			animator.CrossFade (CAMERA_HOVER_ROTATE_BACK_RIGHT_STATE, 0.0f);
		}

		hoverRotateRight = start;
	}


	/// <summary>
	/// Unlike the other toggles, this has no guard, so every call restarts the state. Starting goes
	/// straight to the tunnel state.
	/// </summary>
	public void TimeTravelView (bool start)
	{
		if (start) {
			animator.CrossFade (CAMERA_TIME_TRAVEL_TUNNEL_STATE, 0.0f);
		} else {
			animator.CrossFade (CAMERA_TIME_TRAVEL_VIEW_END_STATE, 0.0f);
		}
	}


	public void PlayNewEnvironmentFlyOver ()
	{
		// Blends over one second, while every other state change cuts instantly.
		animator.CrossFade (CAMERA_NEW_ENVIRONMENT_FLY_OVER_STATE, 1f);
	}

	/*
	 * Called once at the start. 
	 */
	void Start ()
	{
		animator = GetComponent<Animator> ();
		// Offsets and height limits are captured from where the camera sits in the scene at start,
		// e.g. a start y of 3 keeps y within [2, 11].
		playerXDiff = this.transform.position.x - playerTransfom.position.x;
		playerYDiff = this.transform.position.y - playerTransfom.position.y;
		playerZDiff = this.transform.position.z - playerTransfom.position.z;
		maxHeight = this.transform.position.y + MAX_HEIGHT;
		maxLow = this.transform.position.y - MAX_LOW;
		// Aimed only once here; afterwards only the following and the animator move the camera.
		this.transform.LookAt (playerTransfom);
	}

	/*
	 * Reset function to reset the game. Resets camera animation and position.
	 */
	public void Reset ()
	{
		animator.CrossFade (IDLE_STATE, 0.0f);
		// Restores the starting offset instantly instead of easing toward it.
		this.transform.position = new Vector3 (playerTransfom.position.x + playerXDiff, playerTransfom.position.y + playerYDiff, playerTransfom.position.z + playerZDiff);
	}

	public Vector3 GetCoinFlyPoint ()
	{
		// coinFlyPoint has to be assigned, or coins flying to the camera fail here.
		return coinFlyPoint.position;
	}

	public void PlayIntro ()
	{
		animator.CrossFade (CAMERA_PLAY_INTRO, 0.0f);
	}

	public void PlayIntro2 ()
	{
		animator.CrossFade (CAMERA_PLAY_INTRO_2, 0.0f);
	}

	/*
	 * Called once every frame. (ie. 60 FPS means 60 Update () calls per second)
	 */
	void Update ()
	{
		// Both the animation and the following pause outside of play.
		if (GameController.gameState != GameState.GameStarted) {
			animator.speed = 0;
			return;
		} else {
			animator.speed = 1;
		}


		deltaTime = Time.deltaTime;

		//following lines control the camera to follow the player smoothly on x, y and z axis.
		this.transform.position = new Vector3 (
			Mathf.Lerp (this.transform.position.x, playerTransfom.position.x + playerXDiff, Time.deltaTime * PLAYER_FOLLOW_X_SPEED), 
			Mathf.Clamp (
				Mathf.Lerp (this.transform.position.y, playerTransfom.position.y + playerYDiff, Time.deltaTime * PLAYER_FOLLOW_Y_SPEED), 
				maxLow, maxHeight
			),
			Mathf.Lerp (this.transform.position.z, playerTransfom.position.z + playerZDiff, Time.deltaTime * PLAYER_FOLLOW_Z_SPEED)
		);
	}

	/*
	 * Function called when the camera must be shaken (ie. player crashed).
	 */
	public void ShakeCamera ()
	{
		animator.CrossFade (CAMERA_SHAKE_STATE, 0.0f);
		// A new shake extends the end time from this call, not from the previous end.
		cameraShakeDuration = Time.time + MAX_CAMERA_SHAKE_DURATION;
	}
}
