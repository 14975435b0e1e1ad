/*
 * Wraps an Audience Network rewarded video for the mediation manager. Each requestAd call builds a
 * new RewardedVideoAd, attaches the handlers, starts loading and sets isAdLoaded to Requested. The
 * load and failure handlers set it to Completed or Failed and report to ObveRia, and
 * isAdAvailable is true only after a completed load. Impression, click and close events are
 * forwarded under FACEBOOKREWARDEDVIDEO with the REWARDED format, and a video watched to the end
 * as the completed rewarded video.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using AudienceNetwork;

public class CAFacebookRewardedVideo : AdNetwork
{
    private RewardedVideoAd rewardedVideoAd;
    public override IEnumerator initialize(string gameObjectName, string uniqueDeviceID, bool userConsent)
    {
        // The profiler is created here, but no timing is started here or in requestAd.
        myProfiler = new CodeProfiler();
        isInitialized = true;
        yield return "success";
    }
    public override void requestAd(PlaceholderName placeholder = PlaceholderName.None)
    {
        // Setting up the RewardedVideoAd delegate
        if (this.rewardedVideoAd != null)
        {
            this.rewardedVideoAd.Dispose();
        }
        this.rewardedVideoAd = new RewardedVideoAd(adIDs[CAConstants.ADUNIT_ID]);

        // Register the Callbacks
        this.rewardedVideoAd.Register(ObveRia.Instance.gameObject);
        this.rewardedVideoAd.RewardedVideoAdDidLoad += HandleRewardedVideoAdDidLoad;
        this.rewardedVideoAd.RewardedVideoAdDidFailWithError += HandleRewardedVideoAdDidFailWithError;
        this.rewardedVideoAd.RewardedVideoAdWillLogImpression += HandleRewardedVideoAdWillLogImpression;
        this.rewardedVideoAd.RewardedVideoAdDidClick += HandleRewardedVideoAdDidClick;
        this.rewardedVideoAd.RewardedVideoAdDidClose += HandlerewardedVideoAdDidClose;
        this.rewardedVideoAd.RewardedVideoAdComplete += HandleRewardedVideoAdComplete;
        // Calling the load method.
        this.rewardedVideoAd.LoadAd();
        isAdLoaded = RequestState.Requested;
    }
    public override bool showAd()
    {
        // Relies on requestAd having created rewardedVideoAd, and returns the SDK's Show result
        // unchanged.
        return this.rewardedVideoAd.Show();
    }
    public override bool isAdAvailable(PlaceholderName placeholder = PlaceholderName.None)
    {
        if (isAdLoaded != RequestState.Completed)
        {
            return false;
        }

        return true;
    }
    #region RewardedVideoAd delegate callbacks

    /// <summary>
    /// Completed is set before ObveRia is notified, so an isAdAvailable check made from within
    /// onAdLoadSuccess already returns true.
    /// </summary>
    public void HandleRewardedVideoAdDidLoad()
    {
        isAdLoaded = RequestState.Completed;
        ObveRia.Instance.onAdLoadSuccess(AdNetworkName.FACEBOOKREWARDEDVIDEO, AdFormat.REWARDED);
    }

    public void HandleRewardedVideoAdDidFailWithError(string error)
    {
        isAdLoaded = RequestState.Failed;
        ObveRia.Instance.onAdLoadFailed(AdNetworkName.FACEBOOKREWARDEDVIDEO, AdFormat.REWARDED);
    }

    public void HandleRewardedVideoAdWillLogImpression()
    {
        // A successful show is reported when the impression is logged, not when Show is called.
        ObveRia.Instance.onAdShowSuccess(AdNetworkName.FACEBOOKREWARDEDVIDEO, AdFormat.REWARDED);
    }

    public void HandlerewardedVideoAdDidClose()
    {
        ObveRia.Instance.onAdClosed(AdNetworkName.FACEBOOKREWARDEDVIDEO, AdFormat.REWARDED);
    }

    public void HandleRewardedVideoAdComplete()
    {
        ObveRia.Instance.onRewardedVideoAdCompleted(AdNetworkName.FACEBOOKREWARDEDVIDEO);
    }

    public void HandleRewardedVideoAdDidClick()
    {
        ObveRia.Instance.onAdClick(AdNetworkName.FACEBOOKREWARDEDVIDEO, AdFormat.REWARDED);
    }
    #endregion
}
