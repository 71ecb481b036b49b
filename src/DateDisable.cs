using UnityEngine;

public class DateDisable : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		System.DateTime disableDate = new System.DateTime (2016, 4, 4);
		if (System.DateTime.Today.Date > disableDate.Date) {
			Debug.Log("expired");
			Application.Quit();
		} else {
			Debug.Log("Not expired");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
