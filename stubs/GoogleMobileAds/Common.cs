// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Common): the place where the plugin hands
// the ads' callbacks to the game's main thread. Here every callback runs on a later frame, never
// inside the call that caused it, and each step prints one line "[AdMob] unit: event".
using System;
using UnityStandIn;

namespace GoogleMobileAds.Common
{
    public static class AdCallbacks
    {
        // Whether AdMob fills a request made now (the shared stand-in switch, key "AdMob").
        internal static bool Fills
        {
            get { return AdStandIns.Fills(AdStandIns.AdMob); }
        }

        internal static void Later(Action callback, int frames = 1)
        {
            Engine.Later(callback, frames);
        }

        internal static void Print(string unit, string ev)
        {
            AdStandIns.Print(AdStandIns.AdMob, unit, ev);
        }
    }
}
