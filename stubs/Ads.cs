// Stand-ins for the ad services, Unity Ads and the AdMob plugin: no ad network is reached, a shown
// ad is only printed.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>False here, as on a platform without Unity Ads; only a test sets it.</summary>
        public static bool isSupported;
        static bool initialized;
        public static void Initialize(string appId, bool testMode = false) => initialized = true;
        public static bool IsReady(string zoneId = null) => isSupported && initialized;
        public static void Show(string zoneId = null) => Debug.Log("Unity ad shown");
    }
}

public class AdmobAd
{
    static readonly AdmobAd instance = new();
    bool loaded;
    public static AdmobAd Instance() => instance;
    public void LoadInterstitialAd(bool hidden) => loaded = true;
    public void ShowInterstitialAd()
    {
        Debug.Log(loaded ? "AdMob interstitial shown" : "No AdMob interstitial loaded");
        loaded = false;
    }
}
