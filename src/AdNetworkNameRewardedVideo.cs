// The rewarded video networks, numbered as in AdNetworkName.
public enum AdNetworkNameRewardedVideo
{
    EMPTY = 0,
    FACEBOOKREWARDEDVIDEO = 4,
    ADCOLONYREWARDEDVIDEO = 8,
    APPLOVINREWARDEDVIDEO = 10
}
