/*
 * Fades a splash image in over one second after a half-second pause, holds it for another second,
 * then loads the scene named levelName, about 2.5 s in all.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingScreenManager : MonoBehaviour {

	public string levelName;
	public Image imgSplash1;
	private float Delay = 1f;

	// Use this for initialization
	void Start () {
		imgSplash1.color = new Color(255, 255, 255, 0);

		StartCoroutine(SplashAndLoadLevel());
	}
	
	IEnumerator SplashAndLoadLevel(){

		yield return new WaitForSeconds(0.5f);

		float i = 0;
		while(i < Delay){
			imgSplash1.color = new Color(255, 255, 255, i);
			
			yield return null;
			i += Time.deltaTime;
		}
		
		yield return new WaitForSeconds(Delay);
		Application.LoadLevel(levelName);
	}
}
