// Stand-in for the ad networks' fill: the one switch the ad SDK stand-ins (stubs/GoogleMobileAds,
// stubs/AudienceNetwork, stubs/AdColony, stubs/AppLovin) share, and the line each of them prints
// for every step of an ad. A network fills every load unless the host puts its key in NoFill.
using System.Collections.Generic;

namespace UnityStandIn
{
    public static class AdStandIns
    {
        public const string AdMob = "AdMob";
        public const string AudienceNetwork = "AudienceNetwork";
        public const string AdColony = "AdColony";
        public const string AppLovin = "AppLovin";

        // Keys of the networks that answer every load with no fill. The host fills and clears it;
        // it is kept across launches.
        public static readonly HashSet<string> NoFill = new HashSet<string>();

        public static bool Fills(string network)
        {
            return !NoFill.Contains(network);
        }

        // One line per step: "[network] unit: event".
        public static void Print(string network, string unit, string ev)
        {
            Engine.Print("[" + network + "] " + unit + ": " + ev);
        }
    }
}
