// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api.InterstitialAd): a full-screen ad for
// one ad unit. A show of a loaded ad opens it on the next frame and closes it on the one after; the
// ad is used up by the show. A destroyed ad answers no pending load, but a show already on screen
// still closes.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;
        bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable CS0067 // nobody taps the stand-in's ads, so none leaves the application
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            AdCallbacks.Load(adUnitId, () => destroyed, () =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }, e => OnAdFailedToLoad?.Invoke(this, e));
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                AdCallbacks.Later(() =>
                {
                    AdCallbacks.Print(adUnitId, "opened");
                    OnAdOpening?.Invoke(this, EventArgs.Empty);
                }, 1);
                AdCallbacks.Later(() =>
                {
                    AdCallbacks.Print(adUnitId, "closed");
                    OnAdClosed?.Invoke(this, EventArgs.Empty);
                }, 2);
            }
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }
}
