// Stand-in for the ad networks (Unity Ads, AdColony, AdMob; not available here): ready ads show nothing and report they were watched to the end.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions { public Action<ShowResult> resultCallback { get; set; } }

    public static class Advertisement
    {
        // Unity Ads sets itself up from the project's service settings; a test may turn it off.
        public static bool isInitialized { get; set; } = true;
        public static bool IsReady(string placementId) => isInitialized && !string.IsNullOrEmpty(placementId);
        public static void Show(string placementId, ShowOptions options)
        {
            options?.resultCallback?.Invoke(IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}

public static class AdColony
{
    public delegate void VideoFinishedDelegate(bool ad_was_shown);
    public static VideoFinishedDelegate OnVideoFinished;
    static readonly HashSet<string> zones = new HashSet<string>();

    public static void Configure(string app_version, string app_id, params string[] zone_ids)
    {
        zones.Clear();
        foreach (var z in zone_ids) if (!string.IsNullOrEmpty(z)) zones.Add(z);
    }
    public static bool IsVideoAvailable(string zone_id) => zone_id != null && zones.Contains(zone_id);
    public static bool ShowVideoAd(string zone_id)
    {
        if (!IsVideoAvailable(zone_id)) return false;
        OnVideoFinished?.Invoke(true); // watched to the end
        return true;
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest() { }
        public class Builder { public AdRequest Build() => new AdRequest(); }
    }

    public class InterstitialAd
    {
        bool loaded;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => loaded = request != null;
        public bool IsLoaded() => loaded;
        public void Show() { } // nothing is displayed
    }
}
