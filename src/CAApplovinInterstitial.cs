/*
 * Wraps the AppLovin interstitial for the mediation manager. initialize configures the SDK once.
 * requestAd asks AppLovin to preload an ad. showAd and isAdAvailable both ask the SDK directly
 * whether a preloaded interstitial exists, rather than reading isAdLoaded.
 */
using System.Collections;
using UnityEngine;


//*************** applovin has to be a wrapper to global applovin namespace ***********

internal class CAApplovinInterstitial: AdNetwork
{
    public override IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent)
    {
        myProfiler = new CodeProfiler();
        myProfiler.Start(GetType().Name, "initialize", gameObject: "");

        // The SDK key is read from adIDs under ADAPP_ID, so that entry must be present before
        // initialize runs.
        AppLovin.SetSdkKey(adIDs[CAConstants.ADAPP_ID]);
        if (ObveRia.Instance.ChildDirected)
        {
            AppLovin.SetIsAgeRestrictedUser("true");
        }
        // The age-restricted flag is sent only when ChildDirected is true, and it is sent before
        // InitializeSdk.
        AppLovin.InitializeSdk();
        AppLovin.SetUnityAdListener(gameObjectName);
        setUserConsent(userConsent);

        isInitialized = true;
        myProfiler.Stop(GetType().Name, "initialize", gameObject: "");
        yield return "success";
    }
    public override bool showAd()
    {
        // Profiling of the show starts only when an ad is ready; with nothing preloaded, showAd
        // returns false without calling AppLovin.
        if (AppLovin.HasPreloadedInterstitial())
        {
            myProfiler.Start(GetType().Name, "showAd", gameObject: "");
            AppLovin.ShowInterstitial();
            return true;
        }
        else
        {
            return false;
        }
    }

    public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
        myProfiler.Start(GetType().Name, "requestAd", gameObject: "");
        AppLovin.PreloadInterstitial();
        isAdLoaded = RequestState.Requested;
    }


    public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
    {
        return AppLovin.HasPreloadedInterstitial();
    }

    public override void setUserConsent(bool userConsent)
    {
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
