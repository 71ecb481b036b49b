/*
 * While appeared, follows the player at the x and z offset measured at startup and plays appear,
 * disappear and jump animations on a child animator. Appear(true) shows it for 10 seconds, after
 * which Update hides it. Pause freezes both animators and the remaining time. Disappearing plays
 * its animation and turns the object off one second later.
 */
using UnityEngine;

public class VillainController : MonoBehaviour {
	
	private const float MAX_APPEARANCE_TIME = 10f;

	private const string APPEAR_STATE = "appear";
	private const string DISAPPEAR_STATE = "disappear";
	private const string DISAPPEAR_IMMEDIATE_STATE = "disappear_immediate";
	private const string JUMP_STATE = "jump";
	private const string CHASE_ATTACK_STATE = "chase_attack";

	private enum VillainState {
		Appeared,
		Disappeared
	};

	[SerializeField]
	private Animator animator;
	private float appearanceTime = 0f;

	[SerializeField]
	private Animator characterAnimator;

	private PlayerController playerController;
	private float playerXDiff;
	private float playerZDiff;

	[SerializeField]
	private bool shallJump = true;

	private VillainState villainState = VillainState.Disappeared;

	void Start() {
		playerController = GameObject.FindGameObjectWithTag (PlayerController.TAG).GetComponent<PlayerController>();
		// The offsets are measured once, and Update keeps them while leaving y untouched.
		playerXDiff = transform.position.x - playerController.transform.position.x;
		playerZDiff = transform.position.z - playerController.transform.position.z;
		animator.gameObject.SetActive(false);
	}
	
	void Update () {
		if (villainState == VillainState.Disappeared) {
			return;
		}

		if (GameController.gameState != GameState.GameStarted) {
			return;
		}

		// Setting float.MaxValue makes the timeout fire only once per appearance.
		if (Time.time > appearanceTime) {
			appearanceTime = float.MaxValue;
			Appear(false, false);
		}

		transform.position = new Vector3(playerController.transform.position.x + playerXDiff, transform.position.y, playerController.transform.position.z + playerZDiff);
	}

	public void Pause(bool pause) {
		if (villainState == VillainState.Disappeared) {
			return;
		}
		if (pause) {
			animator.speed = 0f;
			characterAnimator.speed = 0f;

			// Converts the deadline to time remaining, e.g. deadline 25 at time 20 stores 5;
			// resuming at time 40 gives 45, so paused time does not count.
			appearanceTime = appearanceTime - Time.time;
		} else {
			animator.speed = 1f;
			characterAnimator.speed = 1f;

			appearanceTime = appearanceTime + Time.time;
		}
	}

	/// <summary>
	/// Disappearing keeps the state Appeared until Deactivate runs a second later, so an
	/// Appear(true) within that second is ignored.
	/// </summary>
	public void Appear(bool appear, bool immediate) {
		if (appear && villainState == VillainState.Disappeared) {
			if (villainState == VillainState.Disappeared) {
				if (!animator.gameObject.activeSelf) {
					animator.gameObject.SetActive(true);
				}
				animator.CrossFade(APPEAR_STATE, 0f);
				villainState = VillainState.Appeared;
				appearanceTime = Time.time + MAX_APPEARANCE_TIME;
				if (characterAnimator != null) {
					characterAnimator.CrossFade(CHASE_ATTACK_STATE, 1f);			
				}
			}
		} else if (villainState == VillainState.Appeared) {
			if (immediate) {
				animator.CrossFade(DISAPPEAR_IMMEDIATE_STATE, 0f);

			} else {
				animator.CrossFade(DISAPPEAR_STATE, 0f);
			}
			Invoke ("Deactivate", 1f);
		}
			
	}

	private void Deactivate() {
		if (animator.gameObject.activeSelf) {
			animator.gameObject.SetActive(false);
		}
		villainState = VillainState.Disappeared;
	}

	/// <summary>
	/// Acts only when enabled in the inspector and currently appeared.
	/// </summary>
	public void Jump() {
		if (!shallJump) {
			return;
		}

		if (villainState == VillainState.Disappeared) {
			return;
		}
		animator.CrossFade(JUMP_STATE, 0f);
	}


}
