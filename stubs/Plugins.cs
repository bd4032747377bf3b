// Stand-ins for the ad and analytics plug-ins (AdMob, the ads handler, Unity Ads, Google Analytics):
// they print what they were asked and show nothing.
using UnityEngine;

public class AdmobAd {
	static readonly AdmobAd instance = new AdmobAd();

	public static AdmobAd Instance() { return instance; }
	public void LoadInterstitialAd(bool value) { Debug.Log("AdMob: interstitial loaded"); }
	public void ShowInterstitialAd() { Debug.Log("AdMob: interstitial shown"); }
}

public class AdsHandler {
	public static readonly AdsHandler Instance = new AdsHandler();

	public void LoadAd() { Debug.Log("Ads: ad loaded"); }
}

public static class UnityAdsHelper {
	public static void ShowAd() { Debug.Log("Unity Ads: video ad shown"); }
}

public class GoogleAnalytics {
	public static readonly GoogleAnalytics instance = new GoogleAnalytics();

	public void LogScreen(string title) { Debug.Log("Analytics: screen " + title); }
}
