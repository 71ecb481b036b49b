/*
 * Fades three splash images in sequence and then loads LevelName. Awake hides the images and finds
 * the music object. Start runs one coroutine that fades the first two images in and out, may start
 * the intro music, and then fades in and holds the last image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SplashScript : MonoBehaviour {

	public Image imgSplash1;
	public Image imgSplash2;
	public Image imgSplash3;
	public float Delay = 1.5f;
	public string LevelName;
	
	public bool playIntroMusic;

	GameObject bgmObj;

	// Use this for initialization
	void Awake () {
		imgSplash1.color = new Color (255, 255, 255, 0);
		imgSplash2.color = new Color (255, 255, 255, 0);
		imgSplash3.color = new Color (255, 255, 255, 0);

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		PlayerPrefs.SetInt ("GameEntered", 0);
		bgmObj = GameObject.FindGameObjectWithTag ("bgm");
	}

	
	void Start () {
		StartCoroutine(SplashAndLoadGame ());
	}
	
	IEnumerator SplashAndLoadGame()
	{
		yield return new WaitForSeconds(0.5f);
		float i = 0;
		// i counts elapsed seconds, so alpha i / Delay climbs toward 1; with Delay 1.5, i at 0.75
		// gives alpha 0.5.
		while (i < Delay) {
			imgSplash1.color = new Color (255, 255, 255, i / Delay);
			yield return null;
			i += Time.deltaTime;
		}
		yield return new WaitForSeconds(Delay);
		
		i = 1;
		// The fade-out lasts one second whatever Delay is, since i starts at 1.
		while (i > 0) {
			imgSplash1.color = new Color (255, 255, 255, i);
			yield return null;
			i -= Time.deltaTime;
		}
		
		yield return new WaitForSeconds(0.5f);
		// Needs both a bgm-tagged object and the inspector flag.
		if (bgmObj && playIntroMusic) {
			BGMManager.instance.PlayGameIntroOnce();
		}
		i = 0;
		while (i < Delay) {
			imgSplash2.color = new Color (255, 255, 255, i / Delay);
			yield return null;
			i += Time.deltaTime;
		}
		yield return new WaitForSeconds(Delay);

		i = 1;
		while (i > 0) {
			imgSplash2.color = new Color (255, 255, 255, i);
			yield return null;
			i -= Time.deltaTime;
		}

		yield return new WaitForSeconds(0.5f);

		i = 0;
		while (i < Delay) {
			imgSplash3.color = new Color (255, 255, 255, i / Delay);
			yield return null;
			i += Time.deltaTime;
		}
		// The last image holds for Delay plus six seconds, 7.5 by default.
		yield return new WaitForSeconds(Delay + 6);
		Application.LoadLevel (LevelName);
	}
}
