/*
 * Drives the revive prompt shown after the player fails. The continue screen drains a progress bar
 * for five seconds, and StartReviveCountDown pauses that bar and runs a three-second countdown
 * instead. Outcomes are reported through callbacks that the owner registers per event with
 * NotifyEvent: PlayerNotRevived fires on timeout, Continue fires on the button press, and Revive
 * fires when the countdown ends. Setting Show to true resets the bar, the counter and the screens,
 * while setting it false plays the hide animation and deactivates the object half a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class RevivalMenu : MonoBehaviour
{
	public delegate void RevivalMenuCallback();

	private const int MAX_REVIVE_COUNT = 3;//revival time
	[SerializeField]
	private Animator animator;//畫面animator
	[SerializeField]
	private GameObject continueScreen;
	[SerializeField]
	private GameObject reviveScreen;

	[SerializeField]
	private Image continueProgressImage;//復活倒數時間

	private bool continueButtonPressed;

	[SerializeField]
	private Text continueDiamondsText;//復活鑽石數量

	[SerializeField]
	private Text diamondsCountText;//擁有的鑽石數量

	[SerializeField]
	private Text reviveCountDownText;//Revived倒數計時 與MAX_REVIVE_COUNT時間綁定

	private int reviveCount;//目前倒數計算 與MAX_REVIVE_COUNT時間綁定

	private bool show;

	public enum RevivalMenuEvent
	{
		PlayerNotRevived,//沒有復活
		Continue,//按下繼續
		Revive//按下復活
	}

	private string showStr = "show";
	private string hideStr = "hide";

	/// <summary>
	/// Show has only a setter, and the flag it stores gates Update, so draining stops as soon as it
	/// is set false.
	/// </summary>
	public bool Show {
		set {
			if (value) {
				if (!animator.gameObject.activeSelf) {
					animator.gameObject.SetActive (true);
				}

				animator.CrossFade (showStr, 0);
				continueScreen.SetActive (true);
				reviveScreen.SetActive (false);
				continueProgressImage.fillAmount = 1.0f;//復活倒數重置

				continueButtonPressed = false;

				reviveCount = MAX_REVIVE_COUNT;
				reviveCountDownText.text = string.Empty + reviveCount;
			} else {
				animator.CrossFade (hideStr, 0);
				// The 0.5 s delay gives the hide animation time to play before Deactivate turns
				// the object off.
				Invoke ("Deactivate", 0.5f);
			}

			show = value;
		}
	}

	public Dictionary<RevivalMenuEvent,RevivalMenuCallback> callbacks;

	private GameObject sfxObj;

	public GameObject buttonWatchVideo;//watch video

	private void Start ()
	{
		sfxObj = GameObject.FindGameObjectWithTag ("sfx");
		continueProgressImage.fillAmount = 1.0f;
		// The dictionary is created here, so NotifyEvent must not be called before Start has run.
		callbacks = new Dictionary<RevivalMenuEvent,RevivalMenuCallback> ();

		//watch video button
		if (Advertisement.IsReady ()) {
			buttonWatchVideo.SetActive (true);
		} else {
			buttonWatchVideo.SetActive (false);
		}
	}

	private void Deactivate ()
	{
		if (animator.gameObject.activeSelf) {
			animator.gameObject.SetActive (false);
		}
	}

	private void Update ()
	{
		if (!show)
			return;

		if (!continueButtonPressed) {
			// The bar drains 0.2 per second, so a full bar of 1.0 empties in five seconds; it
			// stays frozen while the revive countdown runs.
			continueProgressImage.fillAmount -= Time.deltaTime * 0.2f;
		}

		//countdown end超時就notify
		if (continueProgressImage.fillAmount <= 0) {
			Show = false;
			callbacks [RevivalMenuEvent.PlayerNotRevived].Invoke ();
		}
	}

	//call back func
	public void NotifyEvent (RevivalMenuEvent reviveMenuEvent, RevivalMenuCallback callback)
	{
		// Dictionary.Add throws if an event is registered twice, so each event holds exactly one
		// callback.
		callbacks.Add (reviveMenuEvent, callback);
	}

	//設定復活鑽石數量
	public void SetDimondsNeededToContinue (int diamondsNeeded)
	{
		continueDiamondsText.text = string.Empty + diamondsNeeded;
	}

	//設定鑽石現有數量
	public void SetDimondsCount (int diamonds)
	{
		diamondsCountText.text = string.Empty + diamonds;
	}

	//復活按鈕，復活
	public void OnContinueButtonPressed ()
	{
		if (sfxObj) {
			SFXManager.instance.PlayButton ();
		}
		callbacks [RevivalMenuEvent.Continue].Invoke ();
	}

	//revival countdown
	public void StartReviveCountDown ()
	{
		continueScreen.SetActive (false);
		reviveScreen.SetActive (true);
		continueButtonPressed = true;//復活暫停
		// The first tick comes after one second and the rest follow every second: starting from 3,
		// the text shows 2, then 1, and Revive fires on the third tick.
		InvokeRepeating ("ReviveCountDown", 1, 1);//繼續並啟動復活計時器
	}

	//倒數計時
	private void ReviveCountDown ()
	{
		reviveCount--;
		if (reviveCount <= 0) {//reviveCount<=0完成復活
			reviveScreen.SetActive (false);
			CancelInvoke ("ReviveCountDown");
			callbacks [RevivalMenuEvent.Revive].Invoke ();
		} else {//每秒扣減
			reviveCountDownText.text = string.Empty + reviveCount;
		}
	}
}
