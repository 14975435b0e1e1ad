// Serializable rewarded video setting of a placeholder.
[System.Serializable] public class CARewardedVideoMediationDetails : CAMediationDetails<AdNetworkNameRewardedVideo>
{
}
