/*
 * Shows AdMob banners through the AdNetwork base. initialize only prepares the shared CAAdmob
 * helper with the app ID and consent. requestBanner translates the program's size and position
 * enums to AdMob values, creates a BannerView for the ADUNIT_ID entry, wires its events and loads
 * it with the helper's request. showBanner and hideBanner act on the most recent view. The banner
 * event handlers are empty, so load results and clicks are not passed on to ObveRia.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using System.Collections;

class CAAdmobBannerAd : AdNetwork
{

    // Reference link 
    //https://github.com/googleads/googleads-mobile-plugins
    private BannerView bannerView = null;

    public override IEnumerator initialize(string gameObjectName, string deviceID, bool userConsent = true)
    {

        CAAdmob.Instance.initialize(adIDs[CAConstants.ADAPP_ID]);
        // Consent has to be stored before any banner request, because createAdRequest reads it
        // when the ad is loaded.
        CAAdmob.Instance.setUserConsent(userConsent);
        yield return "success";
    }

    public override void requestBanner(BannerSize adSize, BannerPosition adPosition)
    {
        // These defaults are also what the switches' default branches fall back to for unlisted
        // enum values.
        GoogleMobileAds.Api.AdPosition AdMobPosition = GoogleMobileAds.Api.AdPosition.Top;
        GoogleMobileAds.Api.AdSize AdMobSize = GoogleMobileAds.Api.AdSize.Banner;

        // Each program position maps to the same-named AdMob position; for example,
        // BannerPosition.BottomLeft becomes AdPosition.BottomLeft, and any other value becomes
        // Top.
        switch (adPosition)
        {
            case BannerPosition.Top:
                AdMobPosition = GoogleMobileAds.Api.AdPosition.Top;
                break;
            case BannerPosition.Bottom:
                AdMobPosition = GoogleMobileAds.Api.AdPosition.Bottom;
                break;
            case BannerPosition.Center:
                AdMobPosition = GoogleMobileAds.Api.AdPosition.Center;
                break;
            case BannerPosition.BottomLeft:
                AdMobPosition = GoogleMobileAds.Api.AdPosition.BottomLeft;
                break;
            case BannerPosition.BottomRight:
                AdMobPosition = GoogleMobileAds.Api.AdPosition.BottomRight;
                break;
            case BannerPosition.TopLeft:
                AdMobPosition = GoogleMobileAds.Api.AdPosition.TopLeft;
                break;
            case BannerPosition.TopRight:
                AdMobPosition = GoogleMobileAds.Api.AdPosition.TopRight;
                break;
            default:
                AdMobPosition = GoogleMobileAds.Api.AdPosition.Top;
                break;
        }

        // Same one-to-one mapping for sizes; for example, BannerSize.SmartBanner becomes
        // AdSize.SmartBanner, and anything unlisted becomes AdSize.Banner.
        switch (adSize)
        {
            case BannerSize.Banner:
                AdMobSize = GoogleMobileAds.Api.AdSize.Banner;
                break;
            case BannerSize.IABBanner:
                AdMobSize = GoogleMobileAds.Api.AdSize.IABBanner;
                break;
            case BannerSize.Leaderboard:
                AdMobSize = GoogleMobileAds.Api.AdSize.Leaderboard;
                break;
            case BannerSize.MediumRectangle:
                AdMobSize = GoogleMobileAds.Api.AdSize.MediumRectangle;
                break;
            case BannerSize.SmartBanner:
                AdMobSize = GoogleMobileAds.Api.AdSize.SmartBanner;
                break;
            default:
                AdMobSize = GoogleMobileAds.Api.AdSize.Banner;
                break;
        }
        // Each call builds a new view and overwrites the field, so showBanner and hideBanner only
        // reach the newest banner.
        bannerView = new BannerView(adIDs[CAConstants.ADUNIT_ID], AdMobSize, AdMobPosition);

        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleBannerAdLoaded;
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += HandleBannerAdFailedToLoad;
        // Called when an ad is clicked.
        bannerView.OnAdOpening += HandleBannerAdOpened;
        // Called when the user returned from the app after an ad click.
        bannerView.OnAdClosed += HandleBannerAdClosed;
        // Called when the ad click caused the user to leave the application.
        bannerView.OnAdLeavingApplication += HandleBannerAdLeftApplication;


        // The request is built now, so it reflects the consent and child-directed values current
        // at this call.
        bannerView.LoadAd(CAAdmob.Instance.createAdRequest());
    }

    public override void showBanner()
    {
        if (bannerView != null)
        {
            // Before the first requestBanner the field is null and showing does nothing.
            bannerView.Show();
        }
    }
    public override void hideBanner()
    {
        if (bannerView != null)
        {
            // The native view is destroyed rather than hidden, so showing a banner again requires
            // a new requestBanner.
            bannerView.Destroy();
        }
    }

    #region Banner callback handlers
    /// <summary>
    /// Subscribed in requestBanner but empty: no state is changed and ObveRia is not notified.
    /// </summary>
    public void HandleBannerAdLoaded(object sender, EventArgs args)
    {
    }

    public void HandleBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleBannerAdOpened(object sender, EventArgs args)
    {
    }

    public void HandleBannerAdClosed(object sender, EventArgs args)
    {
    }

    public void HandleBannerAdLeftApplication(object sender, EventArgs args)
    {
    }
    #endregion

}
