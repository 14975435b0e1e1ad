// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api.BannerView): a banner for one ad
// unit at a size and screen position. The banner is on screen once it is loaded and Show has been
// called (in either order). Destroy takes it off the screen for good.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        readonly string adUnitId;
        readonly AdSize size;
        readonly AdPosition position;
        bool loaded;
        bool showRequested;
        bool destroyed;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning disable CS0067 // nobody taps the stand-in's banners, so none opens, closes or leaves the application
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.size = size;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            AdCallbacks.Load(adUnitId, () => destroyed, () =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
                PutOnScreen();
            }, e => OnAdFailedToLoad?.Invoke(this, e));
        }

        public void Show()
        {
            showRequested = true;
            PutOnScreen();
        }

        void PutOnScreen()
        {
            if (loaded && showRequested && !destroyed)
            {
                AdCallbacks.Print(adUnitId, "shown (" + position + ", " + size + ")");
            }
        }

        public void Destroy()
        {
            destroyed = true;
            AdCallbacks.Print(adUnitId, "hidden");
        }
    }
}
