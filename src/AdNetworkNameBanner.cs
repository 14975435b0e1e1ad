// The banner networks, numbered as in AdNetworkName; NONE is no banner.
public enum AdNetworkNameBanner
{
    NONE = 0,
    ADMOBBANNER = 2,
    FACEBOOKBANNER = 5
}
