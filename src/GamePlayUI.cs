using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GamePlayUI : MonoBehaviour {

	/// <summary>
	/// Game play UI event.
	/// </summary>
	public enum GamePlayUIEvent {
		Pause,
		TimeTravel,
		ClockParts,
		PowerBooster,
	}

	public delegate void GamePlayUICallback();

	/// <summary>
	/// The flash animator.
	/// </summary>
	[SerializeField]
	private Animator flashAnimator;

	/// <summary>
	/// The health bar animator.
	/// </summary>
	[SerializeField]
	private Animator healthBarAnimator;

	[Header ("UI")]
	/// <summary>
	/// The ui.
	/// </summary>
	[SerializeField]
	private GameObject ui;

	[Header ("UI")]
	/// <summary>
	/// The time travel U.
	/// </summary>
	[SerializeField]
	private GameObject timeTravelUI;

	[Header ("UI")]
	/// <summary>
	/// The clock parts U.
	/// </summary>
	[SerializeField]
	private GameObject clockPartsUI;

	/// <summary>
	/// The ui animator.
	/// </summary>
	private Animator uiAnimator;

	/// <summary>
	/// The flash state.
	/// </summary>
	private const string FLASH_STATE = "flash";

	/// <summary>
	/// The healt idle state.
	/// </summary>
	private const string HEALTH_IDLE_STATE = "idle";

	/// <summary>
	/// The time travel active state.
	/// </summary>
	private const string TIME_TRAVEL_ACTIVE_STATE = "time_travel_active";

	/// <summary>
	/// The time travel inactive state.
	/// </summary>
	private const string TIME_TRAVEL_INACTIVE_STATE = "time_travel_inactive";

	/// <summary>
	/// The clock part collected.
	/// </summary>
	private const string CLOCK_PART_COLLECTED_STATE = "clock_part_collected";

	/// <summary>
	/// The health decreasing state.
	/// </summary>
	private const string HEALTH_DECREASING_STATE = "health_decreasing";

	/// <summary>
	/// The coins collected text.
	/// </summary>
	[SerializeField]
	public Text coinText;

	/// <summary>
	/// The score text.
	/// </summary>
	[SerializeField]
	public Text scoreText;

	/// <summary>
	/// The time travel progress bars.
	/// </summary>
	[SerializeField]
	private GameObject[] timeTravelProgressBars;

	/// <summary>
	/// The total parts collected text.
	/// </summary>
	[SerializeField]
	private Text totalPartsCollectedText;

	/// <summary>
	/// The health bar.
	/// </summary>
	[SerializeField]
	private Image healthBar;

	/// <summary>
	/// The health decerese color.
	/// </summary>
	[SerializeField]
	private Color healthDecereseColor = Color.red;

	/// <summary>
	/// The init color.
	/// </summary>
	private Color initColor;

	/// <summary>
	/// The power booster button.
	/// </summary>
	[SerializeField]
	private Button powerBoosterBtn;

	public Dictionary<GamePlayUIEvent, GamePlayUICallback> callbacks;

	/// <summary>
	/// The sfx object.
	/// </summary>
	private GameObject sfxObj;

	// Use this for initialization
	void Start () {
		callbacks = new Dictionary<GamePlayUIEvent, GamePlayUICallback> ();
		uiAnimator = ui.GetComponent<Animator> ();
		totalPartsCollectedText.text = "0/" + GameController.CLOCK_PARTS;
		initColor = healthBar.color;
		sfxObj = GameObject.FindGameObjectWithTag ("sfx");
	}

	/// <summary>
	/// Enables the UI.
	/// </summary>
	/// <param name="enable">If set to <c>true</c> enable.</param>
	public void EnableUI(bool enable) {
		ui.SetActive (enable);
	}

	/// <summary>
	/// Notifies the event.
	/// </summary>
	/// <param name="gamePlayUIEvent">Game play U image event.</param>
	/// <param name="callback">Callback.</param>
	public void NotifyEvent(GamePlayUIEvent gamePlayUIEvent, GamePlayUICallback callback) {
		callbacks.Add (gamePlayUIEvent, callback);
	}

	/// <summary>
	/// Raises the pause button pressed event.
	/// </summary>
	public void OnPauseButtonPressed() {
		if (sfxObj)
			SFXManager.instance.PlayButton ();
		callbacks [GamePlayUIEvent.Pause]();
	}

	/// <summary>
	/// Sets the coins.
	/// </summary>
	/// <param name="coins">Coins.</param>
	public void SetCoins(int coins) {
		coinText.text = "" + coins;
	}

	/// <summary>
	/// Sets the score.
	/// </summary>
	/// <param name="score">Score.</param>
	public void SetScore(int score) {
		scoreText.text = "" + score;
	}

	/// <summary>
	/// Raises the time travel pressed event.
	/// </summary>
	public void OnTimeTravelPressed() {
		if (sfxObj)
			SFXManager.instance.PlayButton ();
		callbacks [GamePlayUIEvent.TimeTravel]();
	}

	/// <summary>
	/// Sets the time travel progress.
	/// </summary>
	/// <param name="progress">Progress.</param>
	public void SetTimeTravelProgress(int progress) {
		progress = Mathf.Clamp (progress, 0, GameController.MAX_BATTERY_VALUE);
		for (int index = 0; index < timeTravelProgressBars.Length; index++) {
			if (index < progress) {
				timeTravelProgressBars [index].SetActive (true);
			} else {
				timeTravelProgressBars [index].SetActive (false);
			}
		}
	}

	/// <summary>
	/// Sets the time travel active.
	/// </summary>
	/// <param name="activate">If set to <c>true</c> activate.</param>
	public void SetTimeTravelActive(bool activate) {
		if (activate) {
			uiAnimator.CrossFade (TIME_TRAVEL_ACTIVE_STATE, 0);
		} else {
			uiAnimator.CrossFade (TIME_TRAVEL_INACTIVE_STATE, 0);
		}
	}

	/// <summary>
	/// Sets the total collected parts.
	/// </summary>
	/// <param name="total">Total.</param>
	public void SetTotalCollectedParts(int total) {
		totalPartsCollectedText.text = total + "/" + GameController.CLOCK_PARTS;
	}

	/// <summary>
	/// Animates the clock part collected.
	/// </summary>
	public void AnimateClockPartCollected() {
		uiAnimator.CrossFade (CLOCK_PART_COLLECTED_STATE, 0);
	}

	/// <summary>
	/// Enables the time travel UI.
	/// </summary>
	/// <param name="enable">If set to <c>true</c> enable.</param>
	public void EnableTimeTravelUI(bool enable) {
		timeTravelUI.SetActive (enable);
	}

	/// <summary>
	/// Enables the clock parts UI.
	/// </summary>
	/// <param name="enable">If set to <c>true</c> enable.</param>
	public void EnableClockPartsUI(bool enable) {
		clockPartsUI.SetActive (enable);
	}

	/// <summary>
	/// Raises the clock parts pressed event.
	/// </summary>
	public void OnClockPartsPressed() {
		if (sfxObj)
			SFXManager.instance.PlayButton ();
		callbacks[GamePlayUIEvent.ClockParts]();
	}

	/// <summary>
	/// Raises the power booster pressed event.
	/// </summary>
	public void OnPowerBoosterPressed() {
		if (sfxObj)
			SFXManager.instance.PlayButton ();
		callbacks [GamePlayUIEvent.PowerBooster]();
	}

	/// <summary>
	/// Enables the power booster.
	/// </summary>
	/// <param name="enable">If set to <c>true</c> enable.</param>
	public void EnablePowerBooster(bool enable) {
		powerBoosterBtn.interactable = enable;
	}

	/// <summary>
	/// Sets the health bar.
	/// </summary>
	/// <param name="value">Value.</param>
	public void SetHealthBar(float value) {
		healthBar.fillAmount = value;
		Color color = healthBar.color;
		color = Color.Lerp (healthDecereseColor, initColor, value);
		healthBar.color = color;
		if (value < 0.4f) {
			healthBarAnimator.CrossFade (HEALTH_DECREASING_STATE, 0);
		} else {
			healthBarAnimator.CrossFade (HEALTH_IDLE_STATE, 0);
		}
	}

	/// <summary>
	/// Flash this instance.
	/// </summary>
	public void Flash() {
		flashAnimator.CrossFade (FLASH_STATE, 0);
	}
}
