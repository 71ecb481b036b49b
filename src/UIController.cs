/*
 * Turns the first touch into swipe commands for the GameController found by tag in Start. Each
 * frame, unless the state passed to SetGameState is GameEnded, TouchInput tracks the touch and
 * Swipe classifies the drag vector as left, right, up or down.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{

	private const float MAX_SWIPE_TURN_ANGLE = 50f;
	/// <summary>
	/// This is compared with the squared swipe length, so it amounts to 20 pixels of travel.
	/// </summary>
	private const float MIN_UP_DOWN_SWIPE_DISTANCE = 400;
	private const float MIN_SWIPE_TIME = .12f;
	private GameController gameController;

	private bool mouseDown;
	private GameState gameState;//遊戲狀態

	private bool isLaneTrackGame;

	private float swipeTime;
	private bool swiped;
	private Vector3 clickStart = Vector3.zero;
	private Vector3 clickEnd = Vector3.zero;

	public void SetGameState(GameState gameState){
		this.gameState = gameState;
	}
		
	void Start ()
	{
		gameController = GameObject.FindGameObjectWithTag (GameController.TAG).GetComponent<GameController> ();
	}

	void Update ()
	{

		if (gameState == GameState.GameEnded)
			return;
		TouchInput ();
	}

	//按鍵偵測
	private void KeyBoardInput ()
	{
		if (Input.GetKeyDown (KeyCode.UpArrow)) {
			gameController.UpArrowPressed ();	//上
		}
		if (Input.GetKeyDown (KeyCode.DownArrow)) {
			gameController.DownArrowPressed ();	//下
		}
		if (Input.GetKeyDown (KeyCode.LeftArrow)) {//左
			gameController.SwipeLeft ();
		} 
		if (Input.GetKeyDown (KeyCode.RightArrow)) {//右
			gameController.SwipeRight ();
		}
	}

	//mouse
	private void MouseInput ()
	{
		if (Input.GetMouseButtonDown (0)) {//按下
			mouseDown = true;
			clickStart = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp (0) && mouseDown) {//放開
			mouseDown = false;
			clickEnd = Input.mousePosition;

			Swipe (clickStart, clickEnd);
		}
	}

	//手機觸控程式
	private void TouchInput ()
	{

		if (Input.touches.Length > 0) {
			Touch t = Input.GetTouch (0);
			//按下
			if (t.phase == TouchPhase.Began) {
				clickStart = new Vector2 (t.position.x, t.position.y);
				swipeTime = Time.time;
				swiped = false;
			}
			//移動
			if (t.phase == TouchPhase.Moved) {
				clickEnd = new Vector2 (t.position.x, t.position.y);
				// A held drag fires once as soon as it has lasted over 0.12 s, and swiped blocks
				// further calls until the next touch begins.
				if (!swiped && Time.time - swipeTime > MIN_SWIPE_TIME) {
					Swipe (clickStart, clickEnd);
					swiped = true;
				}
			}
			//放開
			if (t.phase == TouchPhase.Ended) {
				// A flick released within 0.12 s still fires here, on release.
				if (!swiped) {
					clickEnd = new Vector2 (t.position.x, t.position.y);
					Swipe (clickStart, clickEnd);
					swiped = true;
				}
			}
		}
	}

	private void Swipe (Vector3 start, Vector3 end)
	{
		Vector2 startV2 = new Vector2 (start.x, start.y);	//起始點
		Vector2 endV2 = new Vector2 (end.x, end.y);	//終點

		Vector2 swipe = endV2 - startV2;	//滑動量

		Vector2 vRight = new Vector2 (1f, 0f);	//右方向向量
		Vector2 n = swipe.normalized;	//滑動 正規化

		// Angle runs from 0 to 180 degrees with no sign, so under 50 counts as rightward and over
		// 130 as leftward.
		float angle = Vector2.Angle (vRight, n);	//計算右方向向量和滑動方向夾角

		// Horizontal cases are checked first and ignore length, and only steeper swipes above the
		// threshold become vertical; a y of exactly 0 falls into the upward branch. For example,
		// (30,-10) is about 18° and goes right, (5,-40) is about 83° with squared length 1625 and
		// goes down, and (0,15) has squared length 225 and does nothing.
		if (swipe.y < 0) {
			if (swipe.x < 0f && angle > (180f - MAX_SWIPE_TURN_ANGLE)) {
				gameController.SwipeLeft ();

			} else if (swipe.x > 0f && angle < MAX_SWIPE_TURN_ANGLE) {
				gameController.SwipeRight ();
			} else if (Mathf.Abs (swipe.sqrMagnitude) > MIN_UP_DOWN_SWIPE_DISTANCE) {
				gameController.SwipeDown ();
			}
		} else {
			if (swipe.x < 0f && angle > (180f - MAX_SWIPE_TURN_ANGLE)) {
				gameController.SwipeLeft ();
			} else if (swipe.x > 0f && angle < MAX_SWIPE_TURN_ANGLE) {
				gameController.SwipeRight ();
			} else if (Mathf.Abs (swipe.sqrMagnitude) > MIN_UP_DOWN_SWIPE_DISTANCE) {
				Debug.Log ("swipe up distance:" + swipe.sqrMagnitude);
				gameController.SwipeUp ();
			}
		}

	}
		
}
