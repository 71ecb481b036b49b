using UnityEngine;
using System.Collections.Generic;

public class MissionCompleteMenu : MonoBehaviour {

	public delegate void MissionCompleteMenuCallback();

	/// <summary>
	/// The show state string
	/// </summary>
	private const string SHOW_STATE = "show";

	/// <summary>
	/// The hide state string
	/// </summary>
	private const string HIDE_STATE = "hide";

	private Animator animator;

	/// <summary>
	/// Mission complete menu event.
	/// </summary>
	public enum MissionCompleteMenuEvent {
		MissionComplete
	}

	private bool shown;

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="MissionCompleteMenu"/> show.
	/// </summary>
	/// <value><c>true</c> if show; otherwise, <c>false</c>.</value>
	public bool Show {
		get {
			return shown;
		}

		set {
			shown = value;
			if (shown) {
				CancelInvoke ("Deactivate");
				if (!holder.activeSelf) {
					holder.SetActive(true);
				} 
				animator.CrossFade(SHOW_STATE, 0);
			} else {
				Invoke ("Deactivate", 0.5f);
				animator.CrossFade(HIDE_STATE, 0);
			}
		}
	}

	[SerializeField]
	private GameObject holder;

	private GameController gameController;

	private GameObject sfxObj;

	public Dictionary<MissionCompleteMenuEvent, MissionCompleteMenuCallback> callbacks;

	// Use this for initialization
	void Start () {
		sfxObj = GameObject.FindGameObjectWithTag ("sfx");
		gameController = GameObject.FindGameObjectWithTag (GameController.TAG).GetComponent<GameController>();
		animator = GetComponent<Animator> ();
		callbacks = new Dictionary<MissionCompleteMenuEvent, MissionCompleteMenuCallback> ();
	}

	/// <summary>
	/// Deactivate this instance.
	/// </summary>
	void Deactivate () {
		if (holder.activeSelf) {
			holder.SetActive(false);
		}
	}

	/// <summary>
	/// Notifies the event.
	/// </summary>
	/// <param name="missionCompleteMenuEvent">Mission complete menu event.</param>
	/// <param name="callback">Callback.</param>
	public void NotifyEvent(MissionCompleteMenuEvent missionCompleteMenuEvent, MissionCompleteMenuCallback callback) {
		callbacks.Add (missionCompleteMenuEvent, callback);
	}

	/// <summary>
	/// Raises the mission complete button pressed event.
	/// </summary>
	public void OnMissionCompleteButtonPressed() {
		if (sfxObj)
			SFXManager.instance.PlayButton ();
		callbacks [MissionCompleteMenuEvent.MissionComplete]();
	}
}
