/*
 * Picks one of three ad networks at random and calls the shared GameManager reward script when an
 * ad counts as watched. The first Start registers the singleton and keeps it across scene loads.
 * Every Start preloads an AdMob interstitial and configures AdColony. PlayAd chooses a network,
 * and each network reports success through its own callback path into AdSuccess.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour {

    public string adMobVideoId;
    public string adColonyVideoId;
    InterstitialAd interstitial;

    public static AdManager Instance { get; set; }

	// Use this for initialization
	void Start () {
        Initialise();
    }

    void Initialise()
    {
        if (Instance == null)
        {
            // Only the first instance becomes Instance; later copies still run the ad setup below.
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        // The interstitial is loaded here so that AdMobVideo can show it without waiting.
        interstitial = new InterstitialAd(adMobVideoId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);

        //ad colony initiate
        AdColony.OnVideoFinished = OnVideoFinished;
        AdColony.Configure("version:1.0,store:google", "YOUR_ADCOLONY_APP_ID", new string[] { adColonyVideoId });
    }

    /// <summary>
    /// A first draw below 0.5 picks Unity Ads; otherwise a second, independent draw above 0.5 picks
    /// AdColony, and anything else picks AdMob.
    /// </summary>
    public void PlayAd()
    {
        //unity ads
        if (Random.value < 0.5f)
        {
            UnityAdsVideo();
        }

        else if (Random.value > 0.5f)
        {
            //play video
            AdColonyVideo();
        }

        else
        {
            AdMobVideo();
        }
    }

    void AdMobVideo()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            // The reward is granted as soon as Show is called, without waiting for the ad to
            // close.
            AdSuccess();
        }
    }

    void AdColonyVideo()
    {
        if (AdColony.IsVideoAvailable(adColonyVideoId))
        {
            Debug.Log("Play AdColony Video");
            AdColony.ShowVideoAd(adColonyVideoId);
        }

        else
        {
            Debug.Log("Video Not Available");
        }
    }

    /// <summary>
    /// The reward is granted whatever the value of ad_was_shown.
    /// </summary>
    void OnVideoFinished(bool ad_was_shown)
    {
        Debug.Log("On Video Finished");
        AdSuccess();
    }

    void UnityAdsVideo () 
    {
        if (Advertisement.IsReady("rewardedVideo")) 
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        } 
        else 
        {
            Debug.LogError("Ad not working");
        }
    }

    void HandleShowResult (ShowResult result) 
    {
        switch (result) 
        {
            // Only a finished Unity ad grants the reward; skipped or failed ads give nothing.
            case ShowResult.Finished:
                Debug.Log ("The ad was successfully shown.");
                AdSuccess();
                break;
            case ShowResult.Skipped:
                Debug.Log ("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError ("The ad failed to be shown.");
                break;
        }
    }

    void AdSuccess()
    {
        GameManager.instance.rewardScript.Reward();
    }
}
