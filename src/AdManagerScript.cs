/*
 * Keeps one ad helper alive across scenes, reached through the static instance. It skips
 * interstitials when a saved ad-removal flag is set, shows banners at a chosen screen edge, and
 * plays a Unity Ads video whose outcome goes to the object tagged GameController. Every banner
 * call enables ads, then loads, refreshes and shows, in that order.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManagerScript : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to wake; callers such as IntroSceneManager.ShowAd reach the helper
	/// through it.
	/// </summary>
	public static AdManagerScript instance;
	
	void Awake () {
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID");
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(this);
		}
	}
	
	public void ShowAdmobInterstitialAd(){
		// A stored 0, or no stored value at all, means ads are still on.
		if(PlayerPrefs.GetInt ("IAP_ADS_REMOVED",0) == 0){
			AdmobAd.Instance().LoadInterstitialAd();
		}
	}

	public void ShowAdmobBannerAd(){
		AdmobAd.Instance().EnableAd();

		AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.Banner,AdmobAd.AdLayout.Bottom);

		AdmobAd.Instance().RefreshBannerAd();
		AdmobAd.Instance().ShowBannerAd();
	}

	public void ShowAdmobThinBannerAd(int pos){
		AdmobAd.Instance().EnableAd();
		
		// A pos of 1 puts the smart banner at the bottom; any other value, such as 0 or 2, puts it
		// at the top.
		if(pos == 1){
			AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SmartBanner,AdmobAd.AdLayout.Bottom);
		}else{
			AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SmartBanner,AdmobAd.AdLayout.Top);
		}
		
		AdmobAd.Instance().RefreshBannerAd();
		AdmobAd.Instance().ShowBannerAd();
	}

	public void ShowUnityVideoAd(){
		if (Advertisement.IsReady ()) {
			ShowOptions options = new ShowOptions ();
			options.resultCallback = result => {
				// Only a Finished result counts as watched; Skipped and Failed both take the
				// not-revived path.
				if (result.ToString().Equals("Finished")) {
					GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().VideoWatched();
				} else {
					GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().watchVideo = false;
					GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().PlayerNotRevived();
				}
			};
			Advertisement.Show (null, options);
		} else {
			GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().watchVideo = false;
			GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().PlayerNotRevived();
		}
	}
}
