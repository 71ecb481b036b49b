using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameOverMenu : MonoBehaviour {

	/// <summary>
	/// Game over menu event.
	/// </summary>
	public enum GameOverMenuEvent {
		LeaderBoard,
		RunAgain,
		Store,
		Home,
		Share
	}

	public delegate void GameOverMenuCallback();
		
	/// <summary>
	/// The animator.
	/// </summary>
	[SerializeField]
	private Animator animator;

	/// <summary>
	/// The show state string
	/// </summary>
	private string showState = "show";

	/// <summary>
	/// The highscore state string
	/// </summary>
	private string highscoreState = "highscore";

	private float delayUpdate;

	private const float MAX_DELAY_UPDATE = 1.5f;

	private int highScore;
	private int score;
	private int coinsCollected;
	private int diamondsCollected;
	private int distance;

	private int prevHighScore;
	private int prevScore;
	private int prevCoinCollected;
	private int prevDiamondsCollected;
	private int prevDistance;

	public Text highScoreText, scoreText;
	public Text coinsText, diamondsText;
	public Text coinsCollectedText;
	public Text diamondsCollectedText;
	public Text distanceText;

	[SerializeField]
	private GameObject maniLooseTeaser;

	[SerializeField]
	private GameObject sethuLooseTeaser;

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="GameOverMenu"/> show.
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
		
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="GameOverMenu"/> high score.
	/// </summary>
	/// <value><c>true</c> if high score; otherwise, <c>false</c>.</value>
	private bool HighScore {
		get {
			return animator.GetBool(highscoreState);
		}

		set {
			animator.SetBool(highscoreState, value);
		}
	}

	private bool shown;

	public Dictionary<GameOverMenuEvent, GameOverMenuCallback> callbacks;

	private GameObject sfxObj;

	// Use this for initialization
	void Start () {
		sfxObj = GameObject.FindGameObjectWithTag ("sfx");
		callbacks = new Dictionary<GameOverMenuEvent, GameOverMenuCallback> ();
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
			prevHighScore = (int)Mathf.Lerp(prevHighScore, highScore, Time.deltaTime * 5f);
			prevScore = (int)Mathf.Lerp(prevScore, score, Time.deltaTime * 5f);
			prevCoinCollected = (int)Mathf.Lerp(prevCoinCollected, coinsCollected, Time.deltaTime * 5f);
			prevDiamondsCollected = (int)Mathf.Lerp(prevDiamondsCollected, diamondsCollected, Time.deltaTime * 5f);
			prevDistance = (int)Mathf.Lerp(prevDistance, distance, Time.deltaTime * 5f);

			highScoreText.text = "HighScore : " + prevHighScore;
			scoreText.text = "Score : " + prevScore;
			coinsCollectedText.text = "" + prevCoinCollected;
			diamondsCollectedText.text = "" + prevDiamondsCollected;
			distanceText.text = "" + prevDistance;

			if ((highScore - prevHighScore) < 30)
				prevHighScore = highScore;
			if ((score - prevScore) < 30)
				prevScore = score;
			if ((coinsCollected - prevCoinCollected) < 30)
				prevCoinCollected = coinsCollected;
			if ((diamondsCollected - prevDiamondsCollected) < 30)
				prevDiamondsCollected = diamondsCollected;
			if ((distance - prevDistance) < 30)
				prevDistance = distance;
		}
	}

	/// <summary>
	/// Notifies the event.
	/// </summary>
	/// <param name="gameOverMenuEvent">Game over menu event.</param>
	/// <param name="callback">Callback.</param>
	public void NotifyEvent(GameOverMenuEvent gameOverMenuEvent, GameOverMenuCallback callback) {
		callbacks.Add (gameOverMenuEvent, callback);
	}

	/// <summary>
	/// Sets the score.
	/// </summary>
	/// <param name="score">Score.</param>
	public void SetScore(int score) {
		Debug.Log ("Set score:" + score);
		this.score = score;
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
		callbacks [GameOverMenuEvent.RunAgain]();
	}

	/// <summary>
	/// Raises the click home event.
	/// </summary>
	public void OnClickHome() {
		if (sfxObj)
			SFXManager.instance.PlayButton ();
		callbacks [GameOverMenuEvent.Home]();
	}

	/// <summary>
	/// Sets the looser.
	/// </summary>
	/// <param name="mani">If set to <c>true</c> mani.</param>
	public void SetLooser(bool mani) {
		maniLooseTeaser.SetActive (mani);
		sethuLooseTeaser.SetActive (!mani);
	}

	/// <summary>
	/// Sets the high score.
	/// </summary>
	/// <param name="highScore">High score.</param>
	/// <param name="newHighScore">If set to <c>true</c> new high score.</param>
	public void SetHighScore(int highScore, bool newHighScore) {
		this.highScore = highScore;
		HighScore = newHighScore;
	}

	/// <summary>
	/// Sets the distance.
	/// </summary>
	/// <param name="distance">Distance.</param>
	public void SetDistance(int distance) {
		this.distance = distance;
	}
}
