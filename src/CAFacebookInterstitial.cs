/*
 * Wraps an Audience Network interstitial and turns its events into ObveRia calls. requestAd
 * replaces any earlier ad object with a new one, attaches the handlers, starts loading and sets
 * isAdLoaded to Requested. The load and failure handlers then set it to Completed or Failed, and
 * isAdAvailable reports true only for Completed. Impressions, clicks and closes are forwarded as
 * show success, click and close under FACEBOOKINTERSTITIAL.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AudienceNetwork;

public class CAFacebookInterstitial : AdNetwork
{
    private InterstitialAd interstitialAd;

    public override IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent)
    {
        myProfiler = new CodeProfiler();
        myProfiler.Start(GetType().Name, "initialize", gameObject: "");
        isInitialized = true;
        myProfiler.Stop(GetType().Name, "initialize", gameObject: "");
        yield return "success";
    }

    public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
        myProfiler.Start(GetType().Name, "requestAd", gameObject: "");
        // The earlier ad is disposed before a new one is made, so each adapter keeps only one
        // interstitial object alive.
        if (this.interstitialAd != null)
        {
            this.interstitialAd.Dispose();
        }
        this.interstitialAd = new InterstitialAd(adIDs[CAConstants.ADUNIT_ID]);
        // Register the LoadDelegate's callbacks
        this.interstitialAd.Register(ObveRia.Instance.gameObject);
        this.interstitialAd.InterstitialAdDidLoad += HandleInterstitialAdDidLoad;
        this.interstitialAd.InterstitialAdDidFailWithError += HandleInterstitialAdDidFailWithError;
        this.interstitialAd.InterstitialAdWillLogImpression += HandleInterstitialAdWillLogImpression;
        this.interstitialAd.InterstitialAdDidClick += HandleInterstitialAdDidClick;
        this.interstitialAd.InterstitialAdDidClose += HandleinterstitialAdDidClose;
        interstitialAd.LoadAd();
        isAdLoaded = RequestState.Requested;
    }

    public override bool showAd()
    {
        myProfiler.Start(GetType().Name, "showAd", gameObject: "");
        // interstitialAd is set only in requestAd, so showAd needs an earlier request; it returns
        // whatever Show returns.
        return this.interstitialAd.Show();
    }

    public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
    {
        // Requested and Failed both count as unavailable; only a finished load does not.
        if (isAdLoaded != RequestState.Completed)
        {
            return false;
        }

        return true;

    }

    #region InterstitialAd delegate callbacks

    public void HandleInterstitialAdDidLoad()
    {
        this.isAdLoaded = RequestState.Completed;
        ObveRia.Instance.onAdLoadSuccess(AdNetworkName.FACEBOOKINTERSTITIAL, AdFormat.INTERSTITIAL);
    }

    public void HandleInterstitialAdDidFailWithError(string error)
    {
        this.isAdLoaded = RequestState.Failed;
        ObveRia.Instance.onAdLoadFailed(AdNetworkName.FACEBOOKINTERSTITIAL, AdFormat.INTERSTITIAL);
    }

    /// <summary>
    /// A successful show is reported to ObveRia when the impression is logged, not when showAd
    /// calls Show.
    /// </summary>
    public void HandleInterstitialAdWillLogImpression()
    {
        ObveRia.Instance.onAdShowSuccess(AdNetworkName.FACEBOOKINTERSTITIAL, AdFormat.INTERSTITIAL);
    }

    public void HandleinterstitialAdDidClose()
    {
        ObveRia.Instance.onAdClosed(AdNetworkName.FACEBOOKINTERSTITIAL, AdFormat.INTERSTITIAL);
    }

    public void HandleInterstitialAdDidClick()
    {
        ObveRia.Instance.onAdClick(AdNetworkName.FACEBOOKINTERSTITIAL, AdFormat.INTERSTITIAL);
    }

    #endregion
}
