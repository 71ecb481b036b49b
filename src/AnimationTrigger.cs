/*
 * Plays one Animator state once, the first time the player comes within a squared distance while
 * the game is started, and freezes the Animator at speed 0 otherwise. The static Enable flag is
 * shared by every instance, and it only holds back those instances marked as obstacles.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour
{

	[SerializeField]
	private Animator
		animator;
	[SerializeField]
	private string
		animationState = string.Empty;
	[SerializeField]
	private string
		triggerObjTag = "Player";
	[SerializeField]
	private float
		triggerSqrDistance;
	[SerializeField]
	private bool
		obstacle = true;

	private PlayerController
		playerController;

	private static bool
		enable = true;

	/// <summary>
	/// Static, so setting it on any instance changes it for every obstacle trigger in the scene.
	/// </summary>
	public static bool Enable {
		get {
			return enable;
		}
		set {
			enable = value;
		}
	}

	private bool
		triggered;

	// Use this for initialization
	void Start ()
	{
		playerController = GameObject.FindGameObjectWithTag (PlayerController.TAG).GetComponent<PlayerController> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (GameController.gameState != GameState.GameStarted) {
			animator.speed = 0;
			return;
		}

		if (playerController == null) {
			playerController = GameObject.FindGameObjectWithTag (PlayerController.TAG).GetComponent<PlayerController> ();
			return;
		} else {
			animator.speed = 1;
		}

		if (enable || !obstacle) {
			if (!triggered) {
				// The distance is squared, so a triggerSqrDistance of 25 fires within 5 units.
				// After this, triggered stays true and the state never plays again.
				if (Mathf.Abs ((playerController.transform.position - transform.position).sqrMagnitude) < triggerSqrDistance) {
					animator.CrossFade (animationState, 0);
					triggered = true;
				}
			}
		}
	}
}
