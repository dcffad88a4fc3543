// Stand-in for the ad networks (a banner, AdMob and Unity interstitials): no ad is shown; each
// request prints a line.
using UnityEngine;

public static class AdsManager {
	public static void ShowBanner () { Engine.Print("ad banner"); }
	public static void ShowAdmobInterstitial () { Engine.Print("ad admob interstitial"); }
	public static void ShowUnityInterstitial () { Engine.Print("ad unity interstitial"); }
}
