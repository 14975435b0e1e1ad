/*
 * Adapts the AdColony rewarded zone to the AdNetwork base in the same way as the interstitial
 * class. It subscribes to the SDK's global events, takes its own zone from ADUNIT_ID and the
 * interstitial zone from EXTRA_ID_1, and lets CAAdColonyManager configure the SDK. Every handler
 * filters by rewardedZoneID and reports under ADCOLONYREWARDEDVIDEO and REWARDED. A reward grant
 * in this zone is passed to ObveRia as a completed video.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


class CAAdColonyRewardedVideo : AdNetwork
{
    // Reference link 
    //https://github.com/AdColony/AdColony-Unity-SDK-3

    private AdColony.InterstitialAd Ad = null;
    private AdColony.AdOptions adOptions = null;
    private string rewardedZoneID = null;

    public override IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent = true)
    {
        myProfiler = new CodeProfiler();
        myProfiler.Start(this.GetType().Name, "initialize");
        // Assigning Event Callbacks
        AdColony.Ads.OnRequestInterstitial += HandleOnRequestInterstitial;
        AdColony.Ads.OnRequestInterstitialFailedWithZone += HandleOnRequestInterstitialFailedWithZone;
        AdColony.Ads.OnOpened += HandleOnOpened;
        AdColony.Ads.OnClosed += HandleOnClosed;
        AdColony.Ads.OnExpiring += HandleOnExpiring;
        AdColony.Ads.OnClicked += HandleOnClicked;
        AdColony.Ads.OnRewardGranted += HandleOnRewardGranted;


        // Key roles are swapped relative to the interstitial class, so the manager still receives
        // the interstitial zone first and the rewarded zone second.
        rewardedZoneID = adIDs[CAConstants.ADUNIT_ID];
        string interstitialZoneID = adIDs[CAConstants.EXTRA_ID_1];

        CAAdColonyManager.Instance.initialize(adIDs[CAConstants.ADAPP_ID], interstitialZoneID, rewardedZoneID, userConsent);


        adOptions = new AdColony.AdOptions();
        // Unlike the interstitial class, the pre- and post-ad popups are turned on for rewarded
        // ads.
        adOptions.ShowPrePopup = true;
        adOptions.ShowPostPopup = true;
        myProfiler.Stop(this.GetType().Name, "initialize");

        yield return "success";
    }

    public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
        myProfiler.Start(this.GetType().Name, "requestAd");
        // Uses the same interstitial request call as the interstitial class; only the zone ID
        // marks the request as rewarded, and the answer arrives through
        // HandleOnRequestInterstitial.
        AdColony.Ads.RequestInterstitialAd(rewardedZoneID, adOptions);
        isAdLoaded = RequestState.Requested;
    }

    public override bool showAd()
    {
        // The ad is played at most once per load, because Ad is cleared right after ShowAd.
        if (Ad != null && isAdLoaded == RequestState.Completed)
        {
            myProfiler.Start(this.GetType().Name, "showAd");
            AdColony.Ads.ShowAd(Ad);
            Ad = null;
            return true;
        }
        return false;
    }

    public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
    {
        //Computes an intern state showing if an ad is loaded.
        if (isAdLoaded != RequestState.Completed)
        {
            return false;
        }
        return true;
    }

    public override void setUserConsent(bool userConsent)
    {

    }

    // Below functions ... these are the Event functions
    public void HandleOnRequestInterstitial(AdColony.InterstitialAd ad_)
    {

        // Interstitial-zone ads raise this same event, so only ads from the rewarded zone are
        // stored here.
        if (ad_.ZoneId == rewardedZoneID)
        {
            Ad = ad_;
            isAdLoaded = RequestState.Completed;
            ObveRia.Instance.onAdLoadSuccess(AdNetworkName.ADCOLONYREWARDEDVIDEO, AdFormat.REWARDED);
        }

    }
    public void HandleOnRequestInterstitialFailedWithZone(string zoneId)
    {

        if (zoneId == rewardedZoneID)
        {
            isAdLoaded = RequestState.Failed;
            ObveRia.Instance.onAdLoadFailed(AdNetworkName.ADCOLONYREWARDEDVIDEO, AdFormat.REWARDED);
        }
    }
    public void HandleOnOpened(AdColony.InterstitialAd ad_)
    {

        if (ad_.ZoneId == rewardedZoneID)
        {
            ObveRia.Instance.onAdShowSuccess(AdNetworkName.ADCOLONYREWARDEDVIDEO, AdFormat.REWARDED);

        }

    }
    public void HandleOnClosed(AdColony.InterstitialAd ad_)
    {

        if (ad_.ZoneId == rewardedZoneID)
        {
            ObveRia.Instance.onAdClosed(AdNetworkName.ADCOLONYREWARDEDVIDEO, AdFormat.REWARDED);
        }

    }
    public void HandleOnExpiring(AdColony.InterstitialAd ad_)
    {

        if (ad_.ZoneId == rewardedZoneID)
        {
            Ad = null;
            // Expiry resets to Idle and discards the ad silently, so the next requestAd starts a
            // fresh load.
            isAdLoaded = RequestState.Idle;


        }
    }
    public void HandleOnClicked(AdColony.InterstitialAd ad_)
    {

        if (ad_.ZoneId == rewardedZoneID)
        {
            ObveRia.Instance.onAdClick(AdNetworkName.ADCOLONYREWARDEDVIDEO, AdFormat.REWARDED);
        }
    }
    public void HandleOnRewardGranted(string zoneId, bool success, string productId, int amount)
    {
        // success, productId and amount are not consulted; any grant for this zone is reported as
        // a completed video.
        if (zoneId == rewardedZoneID)
        {
            ObveRia.Instance.onRewardedVideoAdCompleted(AdNetworkName.ADCOLONYREWARDEDVIDEO);
        }
    }

}
