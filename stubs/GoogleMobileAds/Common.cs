// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Common): the place where the plugin hands
// the ads' callbacks to the game's main thread. Here every callback runs on a later frame, never
// inside the call that caused it, and each step prints one line "[AdMob] unit: event".
using System;
using GoogleMobileAds.Api;
using UnityStandIn;

namespace GoogleMobileAds.Common
{
    public static class AdCallbacks
    {
        // Answers a load on the next frame, unless the ad is gone by then: filled unless "AdMob"
        // is in AdStandIns.NoFill.
        internal static void Load(string unit, Func<bool> gone, Action loaded, Action<AdFailedToLoadEventArgs> failed)
        {
            bool fills = AdStandIns.Fills(AdStandIns.AdMob);
            Engine.Later(() =>
            {
                if (!gone())
                {
                    Print(unit, fills ? "loaded" : "failed to load (no fill)");
                    if (fills)
                    {
                        loaded();
                    }
                    else
                    {
                        failed(new AdFailedToLoadEventArgs { Message = "No fill" });
                    }
                }
            });
        }

        internal static void Later(Action callback, int frames)
        {
            Engine.Later(callback, frames);
        }

        internal static void Print(string unit, string ev)
        {
            AdStandIns.Print(AdStandIns.AdMob, unit, ev);
        }
    }
}
