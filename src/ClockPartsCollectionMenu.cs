using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ClockPartsCollectionMenu : MonoBehaviour {

	/// <summary>
	/// Clock parts collection menu event.
	/// </summary>
	public enum ClockPartsCollectionMenuEvent {
		RunAgain,
		Home
	}

	public delegate void ClockPartsCollectionMenuCallback();

	/// <summary>
	/// The animator.
	/// </summary>
	[SerializeField]
	private Animator animator;

	/// <summary>
	/// The show state string
	/// </summary>
	private string showState = "show";

	private float delayUpdate;

	private const float MAX_DELAY_UPDATE = 1.5f;

	private int coinsCollected;
	private int diamondsCollected;
	private int totalPartsCollected;

	private int prevCoinCollected;
	private int prevDiamondsCollected;
	private int prevTotalPartsCollected;

	public Text coinsText, diamondsText;
	public Text coinsCollectedText;
	public Text diamondsCollectedText;
	public Text totalPartsCollectedText;

	[SerializeField]
	private Image watch;

	private bool shown;

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="ClockPartsCollectionMenu"/> show.
	/// </summary>
	/// <value><c>true</c> if show; otherwise, <c>false</c>.</value>
	public bool Show {
		get {
			return animator.GetBool(showState);
		}

		set {
			shown = value;
			if (shown) {
				if (!animator.gameObject.activeSelf) {
					animator.gameObject.SetActive(true);
				} 
				delayUpdate = Time.time + MAX_DELAY_UPDATE;
			} else {
				Invoke ("Deactivate", 0.5f);
			}
			animator.SetBool(showState, value);
		}
	}

	public Dictionary<ClockPartsCollectionMenuEvent, ClockPartsCollectionMenuCallback> callbacks;

	/// <summary>
	/// The mission notice text.
	/// </summary>
	[SerializeField]
	private Text missionNoticeText;

	/// <summary>
	/// The sfx object.
	/// </summary>
	private GameObject sfxObj;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		sfxObj = GameObject.FindGameObjectWithTag ("sfx");
		callbacks = new Dictionary<ClockPartsCollectionMenuEvent, ClockPartsCollectionMenuCallback> ();
		Show = false;
	}

	/// <summary>
	/// Deactivate this instance.
	/// </summary>
	void Deactivate() {
		if (animator.gameObject.activeSelf) {
			animator.gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
		if (shown && Time.time > delayUpdate) {
			prevCoinCollected = (int)Mathf.Lerp(prevCoinCollected, coinsCollected, Time.deltaTime * 5f);
			prevDiamondsCollected = (int)Mathf.Lerp(prevDiamondsCollected, diamondsCollected, Time.deltaTime * 5f);
			prevTotalPartsCollected = (int)Mathf.Lerp(prevTotalPartsCollected, totalPartsCollected, Time.deltaTime * 5f);

			coinsCollectedText.text = "" + prevCoinCollected;
			diamondsCollectedText.text = "" + prevDiamondsCollected;
			totalPartsCollectedText.text = prevTotalPartsCollected + "/" + GameController.CLOCK_PARTS;

			if ((coinsCollected - prevCoinCollected) < 30)
				prevCoinCollected = coinsCollected;
			if ((diamondsCollected - prevDiamondsCollected) < 30)
				prevDiamondsCollected = diamondsCollected;
			if ((totalPartsCollected - prevTotalPartsCollected) < 30)
				prevTotalPartsCollected = totalPartsCollected;
		}
	}

	/// <summary>
	/// Notifies the event.
	/// </summary>
	/// <param name="clockPartsCollectionMenuEvent">Clock parts collection menu event.</param>
	/// <param name="callback">Callback.</param>
	public void NotifyEvent(ClockPartsCollectionMenuEvent clockPartsCollectionMenuEvent, ClockPartsCollectionMenuCallback callback) {
		callbacks.Add (clockPartsCollectionMenuEvent, callback);
	}
		
	/// <summary>
	/// Sets the coins.
	/// </summary>
	/// <param name="coins">Coins.</param>
	public void SetCoins(int coins) {
		Debug.Log ("Set coin:" + coins);
		coinsText.text = "" + coins;
	}

	/// <summary>
	/// Sets the diamonds.
	/// </summary>
	/// <param name="diamonds">Diamonds.</param>
	public void SetDiamonds(int diamonds) {
		Debug.Log ("Set diamonds:" + diamonds);
		diamondsText.text = "" + diamonds;
	}

	/// <summary>
	/// Sets the coins collected.
	/// </summary>
	/// <param name="coins">Coins.</param>
	public void SetCoinsCollected(int coins) {
		Debug.Log ("Set coin:" + coins);
		coinsCollected = coins;
	}

	/// <summary>
	/// Sets the diamonds collected.
	/// </summary>
	/// <param name="diamonds">Diamonds.</param>
	public void SetDiamondsCollected(int diamonds) {
		Debug.Log ("Set diamonds:" + diamonds);
		diamondsCollected = diamonds;
	}

	/// <summary>
	/// Raises the click play again event.
	/// </summary>
	public void OnClickPlayAgain() {
		if (sfxObj)
			SFXManager.instance.PlayButton ();
		Debug.Log ("play");
		callbacks [ClockPartsCollectionMenuEvent.RunAgain]();
	}

	/// <summary>
	/// Raises the click home event.
	/// </summary>
	public void OnClickHome() {
		if (sfxObj)
			SFXManager.instance.PlayButton ();
		Debug.Log ("home");
		callbacks [ClockPartsCollectionMenuEvent.Home]();
	}

	/// <summary>
	/// Sets the total parts collected.
	/// </summary>
	/// <param name="totalCollectedParts">Total parts.</param>
	public void SetTotalPartsCollected(int totalCollectedParts) {
		totalPartsCollected = totalCollectedParts;
		watch.fillAmount = (float)totalCollectedParts / GameController.CLOCK_PARTS;
		int parts = GameController.CLOCK_PARTS - totalCollectedParts;
		if (parts < 10)
			missionNoticeText.text = "Just " + parts + " part(s) needed to\n build the time travel watch!!";
		else if (parts < 15)
			missionNoticeText.text = "Only " + parts + " more parts required to\n build the time travel watch. Hurry!!";
		else
			missionNoticeText.text = "Collect " + parts + " more parts to\n build the time travel watch!!";
	}
}
