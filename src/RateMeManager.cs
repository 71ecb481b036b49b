/*
 * Each time it wakes, it adds one to a saved play count. After more than four plays with no rating
 * saved, it hides every listed panel and shows the rate panel 11 seconds later. A second coroutine
 * hides the panels and shows an ads panel after half a second.
 */
using UnityEngine;
using System.Collections;

public class RateMeManager : MonoBehaviour {

	public GameObject[] AllPanels;
	public GameObject PanelRate;
	public GameObject PanelAds;
	
	public bool isShowAds;

	void Awake () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 120;

		int isRated	= PlayerPrefs.GetInt(GameData.PREFS_IS_RATED, 0);
		int playCnt = PlayerPrefs.GetInt(GameData.PREFS_PLAYED_CNT, 0);
		playCnt++;

		PlayerPrefs.SetInt(GameData.PREFS_PLAYED_CNT, playCnt);

		int rateDelay = Random.Range(0, 10);

		// Example: the fifth wake reads 4 and stores 5, so the popup starts if the rated flag is
		// still 0.
		if (isRated == 0 && playCnt > 4) {
			StartCoroutine(RatePopUp ());
		}
	}

	IEnumerator RatePopUp(){
		yield return new WaitForSeconds(11);

		foreach (GameObject offpanel in AllPanels) {
			offpanel.SetActive (false);
		}
		PanelRate.SetActive (true);
	}

	IEnumerator AdsPopUp(){
		yield return new WaitForSeconds (0.5f);
		foreach (GameObject offpanel in AllPanels) {
			offpanel.SetActive (false);
		}
		// Skipped when no ads panel is assigned.
		if (PanelAds) {
			PanelAds.SetActive (true);
		}
	}
}
