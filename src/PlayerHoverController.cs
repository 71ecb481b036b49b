/*
 * While the hover board is active, moves the player each frame along a route of transforms taken
 * from the ground last entered. It eases x and y toward the next node ahead, leaves z alone, and
 * drives the Animator's hover blend parameters. ActivateHoverBoard(true) takes off and registers
 * OnGroundEnter with PlayerBounds. ActivateHoverBoard(false) only arms landing, which happens on
 * the next obstacle-free ground entered. The obstacle callbacks play slide-back animations for
 * HoverSlidable.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerHoverController : MonoBehaviour {
	private const float MAX_ROUTE_FOLLOW_SPEED = 5f;

	private enum HoverDirection {
		Left,
		Right,
		Up,
		Down
	};

	public enum PlayerState {
		SlideBack,
		CatchingHoverBoard
	}

	private const string STEP_ON_HOVERBOARD_STATE = "step_on_hoverboard";
	private const string STEP_OFF_HOVERBOARD_STATE = "step_off_hoverboard";
	private const string HOVER_SLIDE_BACK_START_STATE = "hb_slide_bend_start";
	private const string HOVER_SLIDE_BACK_END_STATE = "hb_slide_bend_end";

	PlayerController playerController;
	GameController gameController;
	
	private Animator characterAnimator;
	[SerializeField]
    private Transform coinAttractionPoint;

	public Transform CoinAttractionPoint { get { return coinAttractionPoint; }}

	private float HoverLeftRight {
		get {
			return characterAnimator.GetFloat("hover_left_right");
		}
		set {
			characterAnimator.SetFloat ("hover_left_right", value);
		}
	}

	private float HoverUpDown {
		get {
			return characterAnimator.GetFloat("hover_up_down");
		}
		set {
			characterAnimator.SetFloat ("hover_up_down", value);
		}
	}

	private bool hoverBoardActive = false;

	private bool landSafe = false;
	private Rigidbody rigidbody;
	private bool isKinematic;

	private List<Transform> route;
	private int routeIndex = -1;
	private Transform currentRouteNode;

	/// <summary>
	/// Each read advances routeIndex and returns the next node, or null past the end, so reading it
	/// has side effects.
	/// </summary>
	private Transform RouteNode {
		get {
			routeIndex++;
			if (routeIndex >= route.Count) {
				return null;
			} else {
				Debug.Log ("route point:" + route[routeIndex]);
				return route[routeIndex];
			}
		}
	}

	void Start() {
		playerController = GetComponent<PlayerController>();
		gameController = GameObject.FindGameObjectWithTag (GameController.TAG).GetComponent<GameController>();
		rigidbody = GetComponent<Rigidbody>();
		route = new List<Transform>();
		// The original kinematic setting, which LandSafe restores.
		isKinematic = rigidbody.isKinematic;
		ResetRoute();
	}

	[SerializeField]
	private PlayerBounds playerBounds;

	private bool notifyCurrentObstacleFreeGround;

	void Update () {
		if (GameController.gameState != GameState.GameStarted) {
			return;
		}

		if (!hoverBoardActive) {
			return;
		}
		
		// A node counts as passed once its z is below the player's. Fetching the next node also
		// eases y toward hoverRaiseAboveGround.
		if (currentRouteNode == null || currentRouteNode.position.z < transform.position.z) {
			currentRouteNode = RouteNode;
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, hoverRaiseAboveGround, transform.position.z), Time.deltaTime * MAX_ROUTE_FOLLOW_SPEED);
		}

		if (currentRouteNode != null) {
			// z is kept, so forward motion comes from elsewhere; x and y ease toward the node with
			// factor deltaTime times 5.
			transform.position = Vector3.Lerp (transform.position, new Vector3(currentRouteNode.position.x, currentRouteNode.position.y, transform.position.z), Time.deltaTime * MAX_ROUTE_FOLLOW_SPEED);
			HoverLeftRight = Mathf.Lerp(HoverLeftRight, Mathf.Clamp(currentRouteNode.position.x, -2.75f, 2.75f), Time.deltaTime * MAX_ROUTE_FOLLOW_SPEED);
			// Tilt example: a node at y 3 gives 2.5 - 3 = -0.5, while a node at y 2 gives 0.5,
			// clamped to 0, so only nodes above hover height bend the pose.
			HoverUpDown = Mathf.Lerp(HoverUpDown, Mathf.Clamp(hoverRaiseAboveGround - currentRouteNode.position.y, -1, 0), Time.deltaTime * MAX_ROUTE_FOLLOW_SPEED);
		}
	}

	public void Pause(bool pause) {

	}

	void OnEnable() {
		UpdateCharacter();
	}

	public void UpdateCharacter() {
		if (playerController != null) {
			characterAnimator = playerController.CurrentCharacter.GetAnimator();			
		}
	}

	/// <summary>
	/// Deactivation only arms landing; OnGroundEnter performs it on the next obstacle-free ground.
	/// </summary>
	public void ActivateHoverBoard(bool active) {
		if (active) {
			landSafe = false;
			TakeOff();
			playerBounds.NotifyGroundEnter(OnGroundEnter);
		} else {
			landSafe = true;
		}
	}

	private void TakeOff() {
		gameController.SetHoverBoardActive (true);
		rigidbody.isKinematic = true;
		characterAnimator.CrossFade (STEP_ON_HOVERBOARD_STATE, 0f);
		hoverBoardActive = true;
		
	}
	
	/// <summary>
	/// Restores the rigidbody, leaves hover, and unregisters the ground callback through a
	/// PlayerBounds coroutine.
	/// </summary>
	private void LandSafe() {
		Debug.Log ("Landing safe");
		rigidbody.isKinematic = isKinematic;
		gameController.SetHoverBoardActive (false);
		characterAnimator.CrossFade (STEP_OFF_HOVERBOARD_STATE, 0f);
		hoverBoardActive = false;
		StartCoroutine(playerBounds.UnNotifyGroundEnter(OnGroundEnter));

	}

	public void Reset() {

	}


	private void ResetRoute() {
		route = new List<Transform>();
		currentRouteNode = null;
		routeIndex = -1;
	}

	/// <summary>
	/// Always returns true; only HoverSlidable has an effect, entering the slide-back state.
	/// </summary>
	public bool HandleObstacleEnter(Obstacle.ObstacleType obstacleType) {

		Debug.Log ("hover handle obstacle enter "+ obstacleType);
		
		switch(obstacleType) {
		case Obstacle.ObstacleType.HoverSlidable:
			characterAnimator.CrossFade (HOVER_SLIDE_BACK_START_STATE, 0.1f);
			gameController.PlayerEnterState (PlayerState.SlideBack);
			break;
		}

		return true;
	}

	public bool HandleObstacleExit(Obstacle.ObstacleType obstacleType) {

		Debug.Log ("handle obstacle exit "+ obstacleType);

		switch( obstacleType) {
		case Obstacle.ObstacleType.HoverSlidable:
			characterAnimator.CrossFade (HOVER_SLIDE_BACK_END_STATE, 0.0f);
			gameController.PlayerExitState (PlayerState.SlideBack);
			break;
		}

		return true;
	}

	/// <summary>
	/// Each ground entered replaces the route with that ground's HoverRoute and restarts at its
	/// first node.
	/// </summary>
	private void OnGroundEnter(Ground ground) {
		ResetRoute();
		route = ground.HoverRoute;

		if (ground.IsObstacleFree && landSafe) {
			LandSafe();
		}
	}

	private float hoverRaiseAboveGround = 2.5f;
}
