// Stand-in for the AdMob plug-in: each call is written to the log; no ad is fetched or shown.
using UnityEngine;

public class AdmobAd
{
    public enum BannerAdType { Banner, SmartBanner }
    public enum AdLayout { Top, Bottom }

    static AdmobAd instance;
    public static AdmobAd Instance() { return instance ?? (instance = new AdmobAd()); }

    public void EnableAd() { Debug.Log("AdmobAd.EnableAd"); }
    public void LoadInterstitialAd() { Debug.Log("AdmobAd.LoadInterstitialAd"); }
    public void LoadBannerAd(BannerAdType type, AdLayout layout) { Debug.Log("AdmobAd.LoadBannerAd(" + type + ", " + layout + ")"); }
    public void RefreshBannerAd() { Debug.Log("AdmobAd.RefreshBannerAd"); }
    public void ShowBannerAd() { Debug.Log("AdmobAd.ShowBannerAd"); }
}
