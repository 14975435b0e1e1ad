// Serializable interstitial setting of a placeholder.
[System.Serializable] public class CAInterstitialMediationDetails : CAMediationDetails<AdNetworkNameInterstitial>
{
}
