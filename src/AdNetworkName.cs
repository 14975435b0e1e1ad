/*
 * Every ad network the SDK knows. The banner, interstitial and rewarded subsets
 * (AdNetworkNameBanner, AdNetworkNameInterstitial, AdNetworkNameRewardedVideo) keep these numbers,
 * so the mediation managers can cast between them, and the mediation server answers with them as
 * adIDs.
 */
public enum AdNetworkName
{
    EMPTY = 0,
    ADMOBINTERSTITIAL = 1,
    ADMOBBANNER = 2,
    FACEBOOKINTERSTITIAL = 3,
    FACEBOOKREWARDEDVIDEO = 4,
    FACEBOOKBANNER = 5,
    FACEBOOKNATIVE = 6,
    ADCOLONY = 7,
    ADCOLONYREWARDEDVIDEO = 8,
    APPLOVININTERSTITIAL = 9,
    APPLOVINREWARDEDVIDEO = 10,
    STARTAPPINTERSTITIAL = 11,
    REVMOBFULLSCREEN = 12,
    REVMOBVIDEO = 13,
    REVMOBREWARDEDVIDEO = 14,
    OBVERIA = 15,
    OBVERIAREWARDEDVIDEO = 16
}
