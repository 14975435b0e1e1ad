// Stand-in for the Audience Network SDK (AudienceNetwork.AdView, AdSize, AdPosition): a banner for
// one placement. LoadAd answers on a later frame, filled unless "AudienceNetwork" is in
// AdStandIns.NoFill. Show puts a loaded banner on screen at the given position and returns true
// (false while nothing is loaded); Dispose takes it off the screen for good.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public enum AdSize
    {
        BANNER_HEIGHT_50,
        BANNER_HEIGHT_90,
        RECTANGLE_HEIGHT_250
    }

    public enum AdPosition
    {
        TOP,
        BOTTOM
    }

    public class AdView : IDisposable
    {
        readonly string placementId;
        readonly AdSize size;
        GameObject handler;
        bool loaded;
        bool disposed;

        public event Action AdViewDidLoad;
        public event Action<string> AdViewDidFailWithError;
#pragma warning disable CS0067 // the stand-in logs no banner impressions and nobody taps its banners
        public event Action AdViewWillLogImpression;
        public event Action AdViewDidClick;
#pragma warning restore CS0067

        public AdView(string placementId, AdSize size)
        {
            this.placementId = placementId;
            this.size = size;
        }

        public void Register(GameObject gameObject)
        {
            handler = gameObject;
        }

        public void LoadAd()
        {
            if (disposed)
            {
                return;
            }
            bool fills = Dispatch.Fills;
            Dispatch.Later(() =>
            {
                if (disposed || !Dispatch.Reaches(handler))
                {
                    return;
                }
                if (fills)
                {
                    loaded = true;
                    Dispatch.Print(placementId, "loaded");
                    AdViewDidLoad?.Invoke();
                }
                else
                {
                    Dispatch.Print(placementId, "failed to load (no fill)");
                    AdViewDidFailWithError?.Invoke(Dispatch.NoFillError);
                }
            });
        }

        public bool Show(AdPosition position)
        {
            if (!loaded || disposed)
            {
                return false;
            }
            Dispatch.Print(placementId, "shown (" + position + ", " + size + ")");
            return true;
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            loaded = false;
            Dispatch.Print(placementId, "hidden");
        }
    }
}
