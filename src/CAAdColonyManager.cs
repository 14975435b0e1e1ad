/*
 * Configures the AdColony SDK once on behalf of both AdColony ad classes. initialize is guarded by
 * isInitialized and builds app options from the consent flag and ObveRia's child-directed setting,
 * then registers both zones. The configuration callback marks the interstitial and rewarded
 * AdColony networks as initialized in ObveRia. Instance lazily creates the single shared object.
 */
using System.Collections.Generic;
using UnityEngine;

public class CAAdColonyManager
{
    private bool isInitialized = false;

    private static CAAdColonyManager _instance;

    public static CAAdColonyManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CAAdColonyManager();
            }
            return _instance;
        }
    }

    private bool userConsent = true;

    public void initialize(string appID, string interstitialZoneID, string rewardedZoneID, bool userConsent)
    {
        if (isInitialized == false)
        {
            // The flag is set before Configure, so any later call with other IDs or another
            // consent value is ignored.
            isInitialized = true;
            AdColony.Ads.OnConfigurationCompleted += HandleOnConfigurationCompleted;
            AdColony.AppOptions appOptions = new AdColony.AppOptions();

            appOptions.GdprRequired = true;
            if (ObveRia.Instance.ChildDirected == true)
            {
                AdColony.UserMetadata meta = new AdColony.UserMetadata();
                meta.Age = 10;
                appOptions.Metadata = meta;
            }
            // GDPR is always flagged as required; consent only chooses between the "1" and "0"
            // consent strings.
            if(userConsent == true)
            {
                appOptions.GdprConsentString = "1";
            }
            else
            {
                appOptions.GdprConsentString = "0";
            }

            appOptions.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;

            // Zone order is interstitial then rewarded, matching the argument order both ad
            // classes use.
            string[] zoneIds = { interstitialZoneID, rewardedZoneID};

            AdColony.Ads.Configure(appID, appOptions, zoneIds);
        }
    }
    public void HandleOnConfigurationCompleted(List<AdColony.Zone> zones_)
    {

        // A null or empty zone list reports nothing, so neither AdColony network is marked
        // initialized in that case.
        if (zones_ != null && zones_.Count > 0)
        {
            ObveRia.Instance.onAdNetworkInitialized(AdNetworkName.ADCOLONY, true, true);
            ObveRia.Instance.onAdNetworkInitialized(AdNetworkName.ADCOLONYREWARDEDVIDEO, true, false);


        }
    }
}
