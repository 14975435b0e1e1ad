// Stand-in for the Audience Network SDK (AudienceNetwork.InterstitialAd): a full-screen ad for one
// placement. LoadAd answers on a later frame, filled unless "AudienceNetwork" is in
// AdStandIns.NoFill. Show of a loaded ad returns true, logs the impression on the next frame and
// closes on the one after; the ad is used up by the show. A disposed ad answers no pending load.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class InterstitialAd : IDisposable
    {
        readonly string placementId;
        GameObject handler;
        bool loaded;
        bool disposed;

        public event Action InterstitialAdDidLoad;
        public event Action<string> InterstitialAdDidFailWithError;
        public event Action InterstitialAdWillLogImpression;
        public event Action InterstitialAdDidClose;
#pragma warning disable CS0067 // nobody taps the stand-in's ads
        public event Action InterstitialAdDidClick;
#pragma warning restore CS0067

        public InterstitialAd(string placementId)
        {
            this.placementId = placementId;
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
                    InterstitialAdDidLoad?.Invoke();
                }
                else
                {
                    Dispatch.Print(placementId, "failed to load (no fill)");
                    InterstitialAdDidFailWithError?.Invoke(Dispatch.NoFillError);
                }
            });
        }

        public bool Show()
        {
            if (!loaded || disposed)
            {
                return false;
            }
            loaded = false;
            Dispatch.Later(() =>
            {
                Dispatch.Print(placementId, "opened");
                if (Dispatch.Reaches(handler))
                {
                    InterstitialAdWillLogImpression?.Invoke();
                }
            }, 1);
            Dispatch.Later(() =>
            {
                Dispatch.Print(placementId, "closed");
                if (Dispatch.Reaches(handler))
                {
                    InterstitialAdDidClose?.Invoke();
                }
            }, 2);
            return true;
        }

        public void Dispose()
        {
            disposed = true;
            loaded = false;
        }
    }
}
