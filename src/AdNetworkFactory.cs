/*
 * Creates the adapter of an ad network with its name, format, IDs and callback flags.
 * setupAdNetworkIDs reads each network's IDs from the settings; a network that has no adapter in
 * the project, or no IDs in the settings, gives null.
 */
using System.Collections.Generic;

public class AdNetworkFactory
{
    /// <summary>
    /// Holds the four IDs of each network, keyed by CAConstants names. It stays empty until
    /// setupAdNetworkIDs runs, and until then create returns null for every name.
    /// </summary>
    private Dictionary<AdNetworkName, Dictionary<string, string>> adNetworkIDs = new Dictionary<AdNetworkName, Dictionary<string, string>>();

    public void setupAdNetworkIDs()
    {
        // Clearing first drops networks removed from the settings since the last call. A network
        // listed twice keeps its last entry, because the indexer overwrites.
        adNetworkIDs.Clear();
        // Reads the settings loaded by ObveRia.Awake, so ObveRia.Instance must be set first.
        foreach (CAAdNetworkIDs ids in ObveRia.Instance.adNetworkIDs)
        {
            adNetworkIDs[ids.network] = new Dictionary<string, string>
            {
                { CAConstants.ADAPP_KEY, ids.appKey },
                { CAConstants.ADAPP_ID, ids.appID },
                { CAConstants.ADUNIT_ID, ids.adUnitID },
                { CAConstants.EXTRA_ID_1, ids.extraID_1 }
            };
        }
    }

    /// <summary>
    /// Handles only interstitial and rewarded names; any other name, banner and native included,
    /// gives null. For example, ADCOLONYREWARDEDVIDEO builds a REWARDED adapter with
    /// hasInitializeCallback true.
    /// </summary>
    public AdNetwork getAdNetworkInstance(AdNetworkName name)
    {
        switch (name)
        {
            case AdNetworkName.ADMOBINTERSTITIAL:
                return create(new CAAdmobInterstitial(), name, AdFormat.INTERSTITIAL, false);
            case AdNetworkName.FACEBOOKINTERSTITIAL:
                return create(new CAFacebookInterstitial(), name, AdFormat.INTERSTITIAL, false);
            case AdNetworkName.FACEBOOKREWARDEDVIDEO:
                return create(new CAFacebookRewardedVideo(), name, AdFormat.REWARDED, false);
            // AdColony reports its initialization through CAAdColonyManager, which then requests.
            case AdNetworkName.ADCOLONY:
                return create(new CAAdColonyInterstitial(), name, AdFormat.INTERSTITIAL, true);
            case AdNetworkName.ADCOLONYREWARDEDVIDEO:
                return create(new CAAdColonyRewardedVideo(), name, AdFormat.REWARDED, true);
            case AdNetworkName.APPLOVININTERSTITIAL:
                return create(new CAApplovinInterstitial(), name, AdFormat.INTERSTITIAL, false);
            case AdNetworkName.APPLOVINREWARDEDVIDEO:
                return create(new CAApplovinRewardedVideo(), name, AdFormat.REWARDED, false);
            default:
                return null;
        }
    }

    /// <summary>
    /// Only ADMOBBANNER and FACEBOOKBANNER give a BANNER adapter; every other name gives null.
    /// </summary>
    public AdNetwork getBannerInstance(AdNetworkName name)
    {
        switch (name)
        {
            case AdNetworkName.ADMOBBANNER:
                return create(new CAAdmobBannerAd(), name, AdFormat.BANNER, false);
            case AdNetworkName.FACEBOOKBANNER:
                return create(new CAFacebookBannerAd(), name, AdFormat.BANNER, false);
            default:
                return null;
        }
    }

    public AdNetwork getNativeAdInstance(AdNetworkName name)
    {
        if (name == AdNetworkName.FACEBOOKNATIVE)
        {
            return create(new CAFacebookNative(), name, AdFormat.NATIVE, false);
        }
        return null;
    }

    /// <summary>
    /// The adapter is built before the ID lookup, so for a name without IDs it is built and then
    /// dropped. On success the adapter holds the very dictionary stored here, and a later
    /// setupAdNetworkIDs builds new dictionaries, so adapters created earlier keep their old IDs.
    /// </summary>
    private AdNetwork create(AdNetwork adNetwork, AdNetworkName name, AdFormat format, bool hasInitializeCallback)
    {
        Dictionary<string, string> ids;
        if (!adNetworkIDs.TryGetValue(name, out ids))
        {
            return null;
        }
        adNetwork.networkName = name;
        adNetwork.format = format;
        adNetwork.adIDs = ids;
        adNetwork.hasInitializeCallback = hasInitializeCallback;
        // Every adapter from this factory gets a request callback, whatever its network.
        adNetwork.hasRequestCallback = true;
        return adNetwork;
    }
}
