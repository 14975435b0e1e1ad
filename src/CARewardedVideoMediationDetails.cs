/*
 * Serializable rewarded video setting of a placeholder: the networks in mediation order, the
 * failover network, whether the first ad of a run is skipped, and Count, the next network of the
 * round robin.
 */
[System.Serializable] public class CARewardedVideoMediationDetails
{
    public AdNetworkNameRewardedVideo[] networkList = new AdNetworkNameRewardedVideo[0];
    public AdNetworkNameRewardedVideo failOver = AdNetworkNameRewardedVideo.EMPTY;
    public bool skipFirst;
    public int Count;
    private bool isFirst = true;

    // True only the first time it is read, so skipFirst skips one ad.
    public bool IsFirst
    {
        get
        {
            bool first = isFirst;
            isFirst = false;
            return first;
        }
    }
}
