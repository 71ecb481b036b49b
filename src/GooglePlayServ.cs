using UnityEngine;

public class GooglePlayServ : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Signs in to the games service once, when this object starts.
        GoogleGPGS.Instance().Login();
	}
	
}
