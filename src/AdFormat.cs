/// <summary>
/// Which kind of ad an AdNetwork adapter serves, set by AdNetworkFactory.
/// </summary>
public enum AdFormat
{
    BANNER = 0,
    INTERSTITIAL = 1,
    REWARDED = 2,
    VIDEO = 3,
    NATIVE = 4
}
