// Stand-in for the Audience Network SDK (AudienceNetwork.RewardedVideoAd): a rewarded video for
// one placement. LoadAd answers on a later frame, filled unless "AudienceNetwork" is in
// AdStandIns.NoFill. Show of a loaded ad returns true, logs the impression on the next frame, is
// watched to the end (the reward) on the one after and closes on the third; the ad is used up by
// the show. The adapter listens to no reward event, so the reward step only prints.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class RewardedVideoAd : IDisposable
    {
        readonly string placementId;
        GameObject handler;
        bool loaded;
        bool disposed;

        public event Action RewardedVideoAdDidLoad;
        public event Action<string> RewardedVideoAdDidFailWithError;
        public event Action RewardedVideoAdWillLogImpression;
        public event Action RewardedVideoAdDidClose;
#pragma warning disable CS0067 // nobody taps the stand-in's ads
        public event Action RewardedVideoAdDidClick;
#pragma warning restore CS0067

        public RewardedVideoAd(string placementId)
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
                    RewardedVideoAdDidLoad?.Invoke();
                }
                else
                {
                    Dispatch.Print(placementId, "failed to load (no fill)");
                    RewardedVideoAdDidFailWithError?.Invoke(Dispatch.NoFillError);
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
                    RewardedVideoAdWillLogImpression?.Invoke();
                }
            }, 1);
            Dispatch.Later(() =>
            {
                Dispatch.Print(placementId, "rewarded");
            }, 2);
            Dispatch.Later(() =>
            {
                Dispatch.Print(placementId, "closed");
                if (Dispatch.Reaches(handler))
                {
                    RewardedVideoAdDidClose?.Invoke();
                }
            }, 3);
            return true;
        }

        public void Dispose()
        {
            disposed = true;
            loaded = false;
        }
    }
}
