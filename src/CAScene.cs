/*
 * Serializable setting of one ad placeholder (a slot the game shows ads in): its banner, native,
 * interstitial and rewarded video mediation details. IsSessionStart marks the first request of a
 * show, which the stats count as a session of the placeholder.
 */
[System.Serializable] public class CAScene
{
    public PlaceholderName placeholderName = PlaceholderName.None;
    public CABannerMediationDetails bannerDetails = new CABannerMediationDetails();
    public CANativeMediationDetails nativeDetails = new CANativeMediationDetails();
    public CAInterstitialMediationDetails interstitialAndVideoDetails = new CAInterstitialMediationDetails();
    public CARewardedVideoMediationDetails rewardedVideoDetails = new CARewardedVideoMediationDetails();
    public bool IsSessionStart;
}
