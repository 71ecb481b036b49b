using UnityEngine;

public class TutorialAction : MonoBehaviour {

	public enum TutorialActionType
	{
		GamePlayTutorialArea,
		SwipeLeft,
		SwipeRight,
		SwipeUp,
		SwipeDown,
		none
	}

	/// <summary>
	/// The type of the action we are representing.
	/// </summary>
	public TutorialActionType actionType;

	private GameController gameController;

	// Use this for initialization
	void Start () {
		gameController = GameObject.FindGameObjectWithTag (GameController.TAG).GetComponent<GameController> ();
	}

	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="collider">Collider.</param>
	void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag (PlayerController.TAG)) 
		{
			gameController.TutorialActionEnter (actionType);
		}
	}

	/// <summary>
	/// Raises the trigger exit event.
	/// </summary>
	/// <param name="collider">Collider.</param>
	void OnTriggerExit(Collider collider)
	{
		if (collider.CompareTag (PlayerController.TAG)) 
		{
			gameController.TutorialActionExit (actionType);
		}
	}
}
