// Stand-in for the Audience Network SDK (AudienceNetwork): what its ads share. An ad hands its
// callbacks over through the game object it was registered with, so they are lost once that object
// is destroyed. LoadAd answers on a later frame, filled unless "AudienceNetwork" is in
// AdStandIns.NoFill; each step prints one line "[AudienceNetwork] placement: event".
using System;
using UnityEngine;
using UnityStandIn;

namespace AudienceNetwork
{
    public abstract class Ad : IDisposable
    {
        readonly string placementId;
        GameObject handler;
        bool disposed;
        protected bool loaded;

        protected Ad(string placementId)
        {
            this.placementId = placementId;
        }

        public void Register(GameObject gameObject)
        {
            handler = gameObject;
        }

        bool Reaches
        {
            get { return !disposed && (ReferenceEquals(handler, null) || handler); }
        }

        protected void Print(string ev)
        {
            AdStandIns.Print(AdStandIns.AudienceNetwork, placementId, ev);
        }

        protected void Load(Action didLoad, Action<string> didFail)
        {
            bool fills = AdStandIns.Fills(AdStandIns.AudienceNetwork);
            Engine.Later(() =>
            {
                if (Reaches)
                {
                    loaded = fills;
                    Print(fills ? "loaded" : "failed to load (no fill)");
                    if (fills)
                    {
                        didLoad?.Invoke();
                    }
                    else
                    {
                        didFail?.Invoke("No fill");
                    }
                }
            });
        }

        // A show of a loaded ad uses it up: it logs the impression on the next frame, is watched to
        // the end (a rewarded ad's reward) on the one after, and closes on the last.
        protected bool Show(Action impression, Action close, Action reward = null)
        {
            if (!loaded || disposed)
            {
                return false;
            }
            loaded = false;
            int frame = 1;
            Engine.Later(() => Step("opened", impression), frame++);
            if (reward != null)
            {
                Engine.Later(() => Step("rewarded", reward), frame++);
            }
            Engine.Later(() => Step("closed", close), frame);
            return true;
        }

        void Step(string ev, Action callback)
        {
            Print(ev);
            if (ReferenceEquals(handler, null) || handler)
            {
                callback?.Invoke();
            }
        }

        public virtual void Dispose()
        {
            disposed = true;
            loaded = false;
        }
    }
}
