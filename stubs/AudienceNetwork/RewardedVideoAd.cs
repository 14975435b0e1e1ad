// Stand-in for the Audience Network SDK (AudienceNetwork.RewardedVideoAd): a rewarded video for
// one placement. Show of a loaded ad returns true, logs the impression on the next frame, is
// watched to the end (RewardedVideoAdComplete) on the one after and closes on the third.
using System;

namespace AudienceNetwork
{
    public class RewardedVideoAd : Ad
    {
        public event Action RewardedVideoAdDidLoad;
        public event Action<string> RewardedVideoAdDidFailWithError;
        public event Action RewardedVideoAdWillLogImpression;
        public event Action RewardedVideoAdDidClose;
        public event Action RewardedVideoAdComplete;
#pragma warning disable CS0067 // nobody taps the stand-in's ads
        public event Action RewardedVideoAdDidClick;
#pragma warning restore CS0067

        public RewardedVideoAd(string placementId) : base(placementId)
        {
        }

        public void LoadAd()
        {
            Load(RewardedVideoAdDidLoad, RewardedVideoAdDidFailWithError);
        }

        public bool Show()
        {
            return Show(RewardedVideoAdWillLogImpression, RewardedVideoAdDidClose, () => RewardedVideoAdComplete?.Invoke());
        }
    }
}
