using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ClockPartsMenu : MonoBehaviour {

	/// <summary>
	/// Clock parts menu event.
	/// </summary>
	public enum ClockPartsMenuEvent {
		Continue,
		Close,
	}

	public delegate void ClockPartsMenuCallback();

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
	/// The parts count text.
	/// </summary>
	[SerializeField]
	private Text partsCountText;

	/// <summary>
	/// The show state string
	/// </summary>
	[SerializeField]
	private string showStr = "show";

	/// <summary>
	/// The hide state string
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

	public Dictionary<ClockPartsMenuEvent, ClockPartsMenuCallback> callbacks;

	private bool show;

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="ClockPartsMenu"/> show.
	/// </summary>
	/// <value><c>true</c> if show; otherwise, <c>false</c>.</value>
	public bool Show {
		get {
			return show;
		}

		set {
			show = value;
			if (value) {
				if (!animator.gameObject.activeSelf) {
					animator.gameObject.SetActive(true);
				} 
				animator.CrossFade(showStr, 0);
			} else {
				animator.CrossFade(hideStr, 0);
			}
		}
	}

	/// <summary>
	/// The clock part ticks.
	/// </summary>
	[SerializeField]
	private List<GameObject> clockPartTicks;

	/// <summary>
	/// The sfx object.
	/// </summary>
	private GameObject sfxObj;

	// Use this for initialization
	void Start () {
		sfxObj = GameObject.FindGameObjectWithTag ("sfx");
		gameController = GameObject.FindGameObjectWithTag (GameController.TAG).GetComponent<GameController>();
		callbacks = new Dictionary<ClockPartsMenuEvent, ClockPartsMenuCallback> ();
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
	/// <param name="clockPartsMenuEvent">Clock parts menu event.</param>
	/// <param name="callback">Callback.</param>
	public void NotifyEvent(ClockPartsMenuEvent clockPartsMenuEvent, ClockPartsMenuCallback callback) {
		callbacks.Add (clockPartsMenuEvent, callback);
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

	/// <summary>
	/// Continues the count down.
	/// </summary>
	private void ContinueCountDown() {
		countdown--;
		if (countdown <= 0) {
			countDownScreen.SetActive (false);
			CancelInvoke ("ContinueCountDown");
			callbacks [ClockPartsMenuEvent.Continue]();
			Deactivate ();
		} else {
			countdownText.text = "" + countdown;
		}
	}

	/// <summary>
	/// Sets the clock parts collect count.
	/// </summary>
	/// <param name="clockPartsCollectCount">Clock parts collect count.</param>
	public void SetClockPartsCollectCount(int clockPartsCollectCount) {
		for (int index = 0; index < clockPartsCollectCount; index++) {
			clockPartTicks [index].SetActive (true);
		}
		partsCountText.text = clockPartsCollectCount + "/" + GameController.CLOCK_PARTS;
	}
}
