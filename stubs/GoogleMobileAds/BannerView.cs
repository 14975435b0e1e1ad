// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api.BannerView): a banner for one ad
// unit at a size and screen position. A load answers on a later frame, filled unless "AdMob" is in
// AdStandIns.NoFill; the banner is on screen once it is loaded and Show has been called (in either
// order). Destroy takes it off the screen for good.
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
        bool onScreen;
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
            if (destroyed)
            {
                return;
            }
            bool fills = AdCallbacks.Fills;
            AdCallbacks.Later(() =>
            {
                if (destroyed)
                {
                    return;
                }
                if (fills)
                {
                    loaded = true;
                    AdCallbacks.Print(adUnitId, "loaded");
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                    if (showRequested)
                    {
                        PutOnScreen();
                    }
                }
                else
                {
                    AdCallbacks.Print(adUnitId, "failed to load (no fill)");
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                }
            });
        }

        public void Show()
        {
            if (destroyed)
            {
                return;
            }
            showRequested = true;
            if (loaded)
            {
                PutOnScreen();
            }
        }

        void PutOnScreen()
        {
            if (!onScreen && !destroyed)
            {
                onScreen = true;
                AdCallbacks.Print(adUnitId, "shown (" + position + ", " + size + ")");
            }
        }

        public void Destroy()
        {
            if (destroyed)
            {
                return;
            }
            destroyed = true;
            onScreen = false;
            AdCallbacks.Print(adUnitId, "hidden");
        }
    }
}
