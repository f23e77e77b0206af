using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

/// <summary>
/// Sets up Appodeal and receives its video callbacks. Other code reads needToShow, ADSShown and
/// ADSinProgress to follow where an ad is.
/// </summary>
public class Advertiser : Singleton<Advertiser>, INonSkippableVideoAdListener, IRewardedVideoAdListener   {

    /// <summary>
    /// Passed to Appodeal.initialize in Start, so it must be set before Start runs.
    /// </summary>
    public string appKey = "YOUR_APPODEAL_APP_KEY";
    public bool needToShow; //ADS showed
    public bool ADSShown;   //allow load new ADS
    public bool ADSinProgress;
    /// <summary>
    /// Set only just before a rewarded video is shown. Every rewarded close, failure and finish
    /// clears it, so gold is paid at most once per show.
    /// </summary>
    public bool RewardForWideo;

    void Start()
    {

        // Networks and the location check are set before initialize, so they apply to the session
        // it starts.
        AppodealAds.Unity.Api.Appodeal.disableNetwork("amazon_ads");
        AppodealAds.Unity.Api.Appodeal.disableNetwork("mopub");
        AppodealAds.Unity.Api.Appodeal.disableNetwork("mailru");
        AppodealAds.Unity.Api.Appodeal.disableNetwork("inmobi");
        AppodealAds.Unity.Api.Appodeal.disableNetwork("facebook");
        AppodealAds.Unity.Api.Appodeal.disableNetwork("startapp");
        AppodealAds.Unity.Api.Appodeal.disableNetwork("yandex");
        AppodealAds.Unity.Api.Appodeal.disableNetwork("liverail");
        AppodealAds.Unity.Api.Appodeal.disableLocationPermissionCheck();
        AppodealAds.Unity.Api.Appodeal.confirm(Appodeal.SKIPPABLE_VIDEO);
        AppodealAds.Unity.Api.Appodeal.initialize(appKey, Appodeal.REWARDED_VIDEO);
        AppodealAds.Unity.Api.Appodeal.setNonSkippableVideoCallbacks(this);
        AppodealAds.Unity.Api.Appodeal.setRewardedVideoCallbacks(this);
        Debug.Log("Advertiser init");
    }
    /// <summary>
    /// Asks for a download only when nothing is loaded yet, so repeated calls do not cache twice.
    /// The flags are reset either way.
    /// </summary>
    public void CasheSkipableADS()
    {
        Debug.Log("CasheAds");
        if (!AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.SKIPPABLE_VIDEO))
        {
            AppodealAds.Unity.Api.Appodeal.cache(AppodealAds.Unity.Api.Appodeal.SKIPPABLE_VIDEO);
        }
        
        ADSShown = false;
        ADSinProgress = true;
        
    }

    /// <summary>
    /// Same as CasheSkipableADS, for non-skippable video.
    /// </summary>
    public void CasheNonSkipableADS()
    {
        Debug.Log("CasheAds");
        if (!AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.NON_SKIPPABLE_VIDEO))
        {
            AppodealAds.Unity.Api.Appodeal.cache(AppodealAds.Unity.Api.Appodeal.NON_SKIPPABLE_VIDEO);
        }

        ADSShown = false;
        ADSinProgress = true;
        
    }

    /// <summary>
    /// Same as CasheSkipableADS, for rewarded video.
    /// </summary>
    public void CasheRewardedADS()
    {
        Debug.Log("CasheAds");
        if (!AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO))
        {
            AppodealAds.Unity.Api.Appodeal.cache(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
        }

        ADSShown = false;
        ADSinProgress = true;
        
    }

    /// <summary>
    /// Shows at once without waiting for a load. The flag is set first because
    /// onRewardedVideoFinished pays only while it is true.
    /// </summary>
    public void ShowRewardedVideo() {
        RewardForWideo = true;
        AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
    }

    /// <summary>
    /// Coroutine that polls until a non-skippable video is loaded, then shows it. The wait has no
    /// time limit. With needToShow false it only marks the ad as shown and ends.
    /// </summary>
    public IEnumerator ShowAdsNonSkipableAwait()
    {
        if (!needToShow) {
            ADSinProgress = false;
            ADSShown = true;
            yield break;
        }


        ADSinProgress = true;
        ADSShown = false;
        Debug.Log("Try ShowAds");
        

        // Checks every 0.3 s. For example, a video that finishes loading at 2 s is seen on the 7th
        // check, at 2.1 s.
        while (!AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.NON_SKIPPABLE_VIDEO))
        {
            yield return new WaitForSeconds(0.3f);
        }

        Debug.Log("ShowAds");
        AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.NON_SKIPPABLE_VIDEO);
        needToShow = false;
        yield return null;
    }

    /// <summary>
    /// Same polling as the non-skippable version, for skippable video, with no needToShow check.
    /// </summary>
    public IEnumerator ShowAdsSkipableAwait()
    {
        
        ADSinProgress = true;
        ADSShown = false;

        Debug.Log("Try ShowAds");


        while (!AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.SKIPPABLE_VIDEO))
        {
            yield return new WaitForSeconds(0.3f);
        }

        Debug.Log("ShowAds");
        AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.SKIPPABLE_VIDEO);
        needToShow = false;

        yield return null;
    }

    /// <summary>
    /// Rewarded version. It waits for a load, arms the reward, shows the video and logs one open
    /// when GoldAnalytics exists.
    /// </summary>
    public IEnumerator ShowAdsAwait()
    {
        Debug.Log("Try ShowAds");
        
        while (!AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO))
        {
            yield return new WaitForSeconds(0.3f);
        }
        Debug.Log("ShowAds");

		// Must be set before show, or a finish would grant nothing.
		RewardForWideo = true;
        AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
        ADSinProgress = true;
        needToShow = false;
        ADSShown = false;
        if(GoldAnalytics.Instance)
            GoldAnalytics.Instance.LogOpenWatchRewardVideo(1);

        yield return null;
    }
    //all videoEnded
    public void VideoEnd()  {
        ADSShown = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if(PhotonNetwork.connected)
            PhotonNetwork.GetRoomList();
    }

    #region banner callback methods
    // Called when the banner is loaded and ready to be displayed.
    public void onBannerLoaded()
    {
        print("Banner loaded");
    }

    // Called when the ad failed to load for some reason. See the console for more information
    public void onBannerFailedToLoad()
    {
        needToShow = false;
        print("Banner failed");
    }

    // Called when the banner is shown.
    public void onBannerShown()
    {
        needToShow = true;
        print("Banner opened");
    }

    // Called when the banner is clicked.
    public void onBannerClicked()
    {
        needToShow = false;
        print("banner clicked");
    }
    #endregion
    #region interstitial callback methods
    // Called when the interstitial ad is loaded and ready to be displayed.
    public void onInterstitialLoaded()
    {
        print("Interstitial loaded");
    }

    // Called when the ad failed to load for some reason. See the console for more information
    public void onInterstitialFailedToLoad()
    {
        needToShow = false;
        print("Interstitial failed");
    }

    // Called when the interstitial ad is shown.
    public void onInterstitialShown()    {
        needToShow = true;
        print("Interstitial opened");
    } 
  
    // Called when the interstitial ad is dismissed.
    public void onInterstitialClosed()
    {
        needToShow = false;
        print("Interstitial closed");
    }

    // Called when the interstitial ad is clicked, can be used to easily detect ad engagement
    public void onInterstitialClicked()
    {
        needToShow = false;
        print("Interstitial clicked");
    }
    #endregion

    #region skippable video callback methods
    public void onSkippableVideoLoaded()
    {
        Debug.Log("Skippable Video loaded");
    }

    /// <summary>
    /// A failed load also runs VideoEnd, so ADSShown becomes true even though nothing played.
    /// </summary>
    public void onSkippableVideoFailedToLoad()
    {
        Debug.Log("Skippable Video failed");
        VideoEnd();
    }

    /// <summary>
    /// VideoEnd runs when the video opens too, so ADSShown is already true while it plays.
    /// </summary>
    public void onSkippableVideoShown()
    {
        Debug.Log("Skippable Video opened");
        VideoEnd();
    }

    public void onSkippableVideoClosed()
    {
        Debug.Log("Skippable Video closed");
        VideoEnd();
    }

    public void onSkippableVideoFinished()
    {
        Debug.Log("Skippable Video finished");
        VideoEnd();
    }
    #endregion
    #region video callback methods
    // Called when non-skippable video has loaded.
    public void onNonSkippableVideoLoaded()
    {
        print("NonSkippable Video loaded");
    }

    // Called when the ad failed to load for some reason. See the console for more information
    public void onNonSkippableVideoFailedToLoad()
    {
        needToShow = false;
        print("NonSkippable Video failed");
        VideoEnd();
    }

    // Called when the video is opened.
    public void onNonSkippableVideoShown()
    {
        needToShow = true;
        print("NonSkippable Video opened");
        VideoEnd();
    }

    // Called when the video is closed.
    public void onNonSkippableVideoClosed()
    {
        needToShow = false;
        print("NonSkippable Video closed");
        VideoEnd();
    }

    // Called when the video is finished
    public void onNonSkippableVideoFinished()
    {
        needToShow = false;
        print("NonSkippable Video finished");
        VideoEnd();
    }
    #endregion
    #region rewarded video callback methods
    // Called when rewarded video is loaded.
    public void onRewardedVideoLoaded()
    {
        print("Rewarded Video loaded");
    }

    // Called when the ad failed to load for some reason. See the console for more information
    public void onRewardedVideoFailedToLoad()
    {
        needToShow = false;
        print("Rewarded Video failed");
        VideoEnd();
        // Cleared after VideoEnd, so a later finish cannot pay for a failed load.
        RewardForWideo = false;
    }

    // Called when the video is opened.
    public void onRewardedVideoShown()
    {  
        needToShow = true;
        print("Rewarded Video opened");
        VideoEnd();
    }

    // Called when the video is closed.
    public void onRewardedVideoClosed()
    {
        needToShow = false;
        print("Rewarded Video closed");
        VideoEnd();
        // Once the video is closed, a finish reported afterwards grants nothing.
        RewardForWideo = false;
    }

    // Called when the video is finished and the user should be rewarded
    public void onRewardedVideoFinished(int amount, string name)
    {
        // One coin per video, whatever amount and name say. It is paid only when the shop exists
        // and the show was armed.
        if (PShop.Instance && RewardForWideo)
        {
            PShop.Instance.AddGoldCoins(1);
            if (LobbyShop.Instance)
            {
                LobbyShop.Instance.GoldRevenueGO.SetActive(true);
                LobbyShop.Instance.GoldRevenueGO.GetComponentInChildren<Text>().text = "+" + 1;
                LobbyShop.Instance.RemoveGoldRevenue();
            }
            if (GoldAnalytics.Instance)
            {
                GoldAnalytics.Instance.LogStartAD();
            }
            // Incremented before the total is sent.
            GameInfo.WatchedRewards++;
            if (GoldAnalytics.Instance)
            {
                GoldAnalytics.Instance.SendTotalWatchRewards();
            }
        }

        // The reward button is hidden whether or not gold was paid.
        if (LobbyShop.Instance)
        {
            LobbyShop.Instance.RewardVideoSetInactive();
            
        }
		
        // Same order as the close and failure handlers: VideoEnd first, then the flag is cleared.
        VideoEnd();
        RewardForWideo = false;
    }
    #endregion
}
