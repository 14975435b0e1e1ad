// The interstitial networks, numbered as in AdNetworkName.
public enum AdNetworkNameInterstitial
{
    EMPTY = 0,
    ADMOBINTERSTITIAL = 1,
    FACEBOOKINTERSTITIAL = 3,
    ADCOLONY = 7,
    APPLOVININTERSTITIAL = 9
}
