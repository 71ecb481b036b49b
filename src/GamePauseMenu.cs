using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GamePauseMenu : MonoBehaviour {

	public delegate void PauseMenuCallback();

	/// <summary>
	/// Pause menu event.
	/// </summary>
	public enum PauseMenuEvent {
		Continue,
		Restart,
		EndGame
	}
		
	/// <summary>
	/// The max continue count.
	/// </summary>
	private const int MAX_CONTINUE_COUNT = 3;

	/// <summary>
	/// The game controller.
	/// </summary>
	private GameController gameController;

	/// <summary>
	/// The animator.
	/// </summary>
	[SerializeField]
	private Animator animator;

	/// <summary>
	/// The show state.
	/// </summary>
	[SerializeField]
	private string showStr = "show";

	/// <summary>
	/// The hide state.
	/// </summary>
	[SerializeField]
	private string hideStr = "hide";

	/// <summary>
	/// The count down screen.
	/// </summary>
	[SerializeField]
	private GameObject countDownScreen;

	/// <summary>
	/// The countdown text.
	/// </summary>
	[SerializeField]
	private Text countdownText;

	/// <summary>
	/// The countdown.
	/// </summary>
	private int countdown;

	public Dictionary<PauseMenuEvent, PauseMenuCallback> callbacks;
	private bool show;

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="GamePauseMenu"/> show.
	/// </summary>
	/// <value><c>true</c> if show; otherwise, <c>false</c>.</value>
	public bool Show {
		get {
			return show;
		}

		set {
			if (value && !show) {
				if (!animator.gameObject.activeSelf) {
					animator.gameObject.SetActive(true);
				} 
				animator.CrossFade(showStr, 0);
			} else if (!value && show) {
				animator.CrossFade(hideStr, 0);
			}
			show = value;
		}	
	}

	/// <summary>
	/// The sfx object.
	/// </summary>
	private GameObject sfxObj;

	// Use this for initialization
	void Start () {
		sfxObj = GameObject.FindGameObjectWithTag ("sfx");
		gameController = GameObject.FindGameObjectWithTag (GameController.TAG).GetComponent<GameController>();
		callbacks = new Dictionary<PauseMenuEvent, PauseMenuCallback> ();
	}

	/// <summary>
	/// Deactivate this instance.
	/// </summary>
	void Deactivate() {
		if (animator.gameObject.activeSelf) {
			animator.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Notifies the event.
	/// </summary>
	/// <param name="pauseMenuEvent">Pause menu event.</param>
	/// <param name="callback">Callback.</param>
	public void NotifyEvent(PauseMenuEvent pauseMenuEvent, PauseMenuCallback callback) {
		callbacks.Add (pauseMenuEvent, callback);
	}

	/// <summary>
	/// Raises the continue pressed event.
	/// </summary>
	public void OnContinuePressed() {
		if (sfxObj)
			SFXManager.instance.PlayButton ();
		Show = false;
		countdown = MAX_CONTINUE_COUNT;
		countdownText.text = "" + MAX_CONTINUE_COUNT;
		countDownScreen.SetActive (true);
		InvokeRepeating ("ContinueCountDown", 1f, 1f);
	}

	public void OnRestartPressed() {
		if (sfxObj)
			SFXManager.instance.PlayButton ();
		callbacks [PauseMenuEvent.Restart]();
	}

	public void OnHomePressed() {
		if (sfxObj)
			SFXManager.instance.PlayButton ();
		callbacks [PauseMenuEvent.EndGame]();
	}

	/// <summary>
	/// Continues the count down.
	/// </summary>
	private void ContinueCountDown() {
		countdown--;
		if (countdown <= 0) {
			countDownScreen.SetActive (false);
			CancelInvoke ("ContinueCountDown");
			callbacks [PauseMenuEvent.Continue]();
			Deactivate ();
		} else {
			countdownText.text = "" + countdown;
		}
	}
}
