using UnityEngine;

public class TimeTravelController : MonoBehaviour {

	private GameController gameController;

	// Use this for initialization
	void Start () 
	{
		gameController = GameObject.FindGameObjectWithTag (GameController.TAG).GetComponent<GameController> ();
	}
		
	// Update is called once per frame
	void Update () 
	{

	}

	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="collider">Collider.</param>
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.CompareTag (PlayerController.TAG)) 
		{
			gameController.TimeTravelTunnelEnter ();
		}
	}
		
	/// <summary>
	/// Raises the trigger exit event.
	/// </summary>
	/// <param name="collider">Collider.</param>
	void OnTriggerExit(Collider collider)
	{
		if (collider.gameObject.CompareTag (PlayerController.TAG)) 
		{
			gameController.TimeTravelTunnelExit ();
		}
	}
}
