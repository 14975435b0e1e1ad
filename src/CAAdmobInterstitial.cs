/*
 * Serves AdMob interstitials through the AdNetwork base. initialize prepares the shared CAAdmob
 * helper inside a try block and logs any exception instead of ending the coroutine. requestAd
 * replaces any earlier InterstitialAd with a fresh one, subscribes its events and loads it with
 * the helper's request. Load, show, close and click events go to ObveRia under ADMOBINTERSTITIAL.
 * Availability is read from the SDK object, not from isAdLoaded.
 */
using System;
using System.Collections;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;



class CAAdmobInterstitial : AdNetwork
{


    // Reference link 
    //https://github.com/googleads/googleads-mobile-plugins
    private GoogleMobileAds.Api.InterstitialAd interstitial;
    public override IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent = true)
    {

        myProfiler = new CodeProfiler();
        myProfiler.Start(this.GetType().Name, "initialize");
        try
        {

            CAAdmob.Instance.initialize(adIDs[CAConstants.ADAPP_ID]);
            CAAdmob.Instance.setUserConsent(userConsent);
            // Reached only when both helper calls succeed; after an exception isInitialized keeps
            // its previous value, yet the coroutine still yields "success".
            isInitialized = true;
        }
        catch (System.Exception e)
        {
            CALogManager.Instance.Log(CALogManager.LogType.DEV, this.GetType().Name, "initialize", "Admob Exception: " + e.Message + " " + e.StackTrace, "");
        }
        myProfiler.Stop(this.GetType().Name, "initialize");
        yield return "success";
    }

    public override bool showAd()
    {
        myProfiler.Start(this.GetType().Name, "showAd");
        // Returns true as soon as Show is called; whether an ad has loaded is left to
        // isAdAvailable, and interstitial exists only after requestAd.
        interstitial.Show();
        return true;
    }
    public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
        myProfiler.Start(this.GetType().Name, "requestAd");
        // The previous ad object is destroyed first, so this class holds only one interstitial and
        // only the newest one's events are wired here.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        // Initialize an InterstitialAd.
        interstitial = new GoogleMobileAds.Api.InterstitialAd(adIDs[CAConstants.ADUNIT_ID]);
        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleInterstitialOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        interstitial.LoadAd(CAAdmob.Instance.createAdRequest());
        // The state stays Requested until HandleInterstitialLoaded or a non-network failure
        // changes it.
        isAdLoaded = RequestState.Requested;
    }

    public override bool isAdAvailable(PlaceholderName placeholder)
    {
        // Asks the live ad object directly, so requestAd must have run first to create
        // interstitial.
        if (interstitial.IsLoaded())
        {
            return true;
        }
        return false;
    }

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        isAdLoaded = RequestState.Completed;
        ObveRia.Instance.onAdLoadSuccess(AdNetworkName.ADMOBINTERSTITIAL, AdFormat.INTERSTITIAL);
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // If "Network Error" occurs then continuous calls to request failed. Hence handling the case and waiting for the next request call from CoroutineRepeater
        if (!args.Message.Contains("Network Error"))
        {
            isAdLoaded = RequestState.Failed;
            ObveRia.Instance.onAdLoadFailed(AdNetworkName.ADMOBINTERSTITIAL, AdFormat.INTERSTITIAL);
        }
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        ObveRia.Instance.onAdShowSuccess(AdNetworkName.ADMOBINTERSTITIAL, AdFormat.INTERSTITIAL);
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
    }
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        ObveRia.Instance.onAdClosed(AdNetworkName.ADMOBINTERSTITIAL, AdFormat.INTERSTITIAL);
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        // Leaving the app after an ad is counted as a click.
        ObveRia.Instance.onAdClick(AdNetworkName.ADMOBINTERSTITIAL, AdFormat.INTERSTITIAL);
    }
    #endregion
}
