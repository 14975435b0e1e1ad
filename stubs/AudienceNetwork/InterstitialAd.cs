// Stand-in for the Audience Network SDK (AudienceNetwork.InterstitialAd): a full-screen ad for one
// placement. Show of a loaded ad returns true, logs the impression on the next frame and closes on
// the one after. A disposed ad answers no pending load.
using System;

namespace AudienceNetwork
{
    public class InterstitialAd : Ad
    {
        public event Action InterstitialAdDidLoad;
        public event Action<string> InterstitialAdDidFailWithError;
        public event Action InterstitialAdWillLogImpression;
        public event Action InterstitialAdDidClose;
#pragma warning disable CS0067 // nobody taps the stand-in's ads
        public event Action InterstitialAdDidClick;
#pragma warning restore CS0067

        public InterstitialAd(string placementId) : base(placementId)
        {
        }

        public void LoadAd()
        {
            Load(InterstitialAdDidLoad, InterstitialAdDidFailWithError);
        }

        public bool Show()
        {
            return Show(InterstitialAdWillLogImpression, InterstitialAdDidClose);
        }
    }
}
