/*
 * Wraps the AppLovin rewarded interstitial. initialize repeats the interstitial adapter's SDK
 * setup, and requestAd asks AppLovin to load a rewarded interstitial. Readiness for showAd and
 * isAdAvailable always comes from IsIncentInterstitialReady, not from isAdLoaded.
 */
using System.Collections;
using UnityEngine;


//*************** applovin has to be a wrapper to global applovin namespace ***********
internal class CAApplovinRewardedVideo: AdNetwork
{
    public override IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent)
    {
        myProfiler = new CodeProfiler();
        myProfiler.Start(GetType().Name, "initialize", gameObject: "");

        AppLovin.SetSdkKey(adIDs[CAConstants.ADAPP_ID]);
        if (ObveRia.Instance.ChildDirected)
        {
            AppLovin.SetIsAgeRestrictedUser("true");
        }
        AppLovin.InitializeSdk();
        AppLovin.SetUnityAdListener(gameObjectName);
        setUserConsent(userConsent);

        isInitialized = true;
        myProfiler.Stop(GetType().Name, "initialize", gameObject: "");
        yield return "success";
    }

    public override bool showAd()
    {
        // When no rewarded ad is ready, this returns false and starts no profiling.
        if (AppLovin.IsIncentInterstitialReady())
        {
            myProfiler.Start(GetType().Name, "showAd", gameObject: "");
            AppLovin.ShowRewardedInterstitial();
            return true;
        }
        else
        {
            return false;
        }

    }


    public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
        // A profiler run already in progress is left alone, so repeated load requests keep timing
        // from the first request instead of restarting it.
        if (!myProfiler.IsRunning())
        {
            myProfiler.Start(GetType().Name, "requestAd", gameObject: "");
        }
        AppLovin.LoadRewardedInterstitial();
        isAdLoaded = RequestState.Requested;
    }


    public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
    {
        return AppLovin.IsIncentInterstitialReady();
    }

    public override void setUserConsent(bool userConsent)
    {
        // Consent is passed to AppLovin as the string "true" or "false", not as a bool.
        if (userConsent == true)
        {
            AppLovin.SetHasUserConsent("true");
        }
        else
        {
            AppLovin.SetHasUserConsent("false");
        }
    }


}
