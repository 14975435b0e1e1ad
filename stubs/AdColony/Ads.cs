// Stand-in for the AdColony SDK (AdColony.Ads): configuration, requests and shows, reported
// through static events that every AdColony adapter listens to and filters by zone. Configure
// answers on a later frame with one Zone per zone id it was given. A request answers on a later
// frame: an ad of that zone, unless "AdColony" is in AdStandIns.NoFill or the zone was not given to
// Configure. A show of an unshown ad opens it on the next frame, grants the reward on the one after
// (for every show; the interstitial adapter does not listen) and closes it on the third. Each step
// prints one line "[AdColony] zone: event" ("[AdColony] app: initialized" for Configure).
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace AdColony
{
    public static class Ads
    {
        // The zone ids given to Configure in this launch (null until then).
        static List<string> configuredZones;

        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<string> OnRequestInterstitialFailedWithZone;
        public static event Action<InterstitialAd> OnOpened;
        public static event Action<InterstitialAd> OnClosed;
        public static event Action<string, bool, string, int> OnRewardGranted;
#pragma warning disable CS0067 // the stand-in's ads do not expire, and nobody taps them
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<InterstitialAd> OnClicked;
#pragma warning restore CS0067

        public static void Configure(string appId, AppOptions options, string[] zoneIds)
        {
            configuredZones ??= new List<string>();
            List<Zone> zones = new List<Zone>();
            foreach (string zoneId in zoneIds ?? new string[0])
            {
                if (!configuredZones.Contains(zoneId))
                {
                    configuredZones.Add(zoneId);
                }
                zones.Add(new Zone(zoneId));
            }
            Engine.Later(() =>
            {
                AdStandIns.Print(AdStandIns.AdColony, appId, "initialized (zones " + string.Join(", ", zones) + ")");
                OnConfigurationCompleted?.Invoke(zones);
            });
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            bool known = configuredZones != null && configuredZones.Contains(zoneId);
            bool fills = AdStandIns.Fills(AdStandIns.AdColony);
            Engine.Later(() =>
            {
                if (known && fills)
                {
                    AdStandIns.Print(AdStandIns.AdColony, zoneId, "loaded");
                    OnRequestInterstitial?.Invoke(new InterstitialAd(zoneId));
                }
                else
                {
                    AdStandIns.Print(AdStandIns.AdColony, zoneId, known ? "failed to load (no fill)" : "failed to load (zone not configured)");
                    OnRequestInterstitialFailedWithZone?.Invoke(zoneId);
                }
            });
        }

        public static void ShowAd(InterstitialAd ad)
        {
            if (ad == null || ad.shown)
            {
                return;
            }
            ad.shown = true;
            Engine.Later(() =>
            {
                AdStandIns.Print(AdStandIns.AdColony, ad.ZoneId, "opened");
                OnOpened?.Invoke(ad);
            }, 1);
            Engine.Later(() =>
            {
                AdStandIns.Print(AdStandIns.AdColony, ad.ZoneId, "rewarded");
                OnRewardGranted?.Invoke(ad.ZoneId, true, "", 1);
            }, 2);
            Engine.Later(() =>
            {
                AdStandIns.Print(AdStandIns.AdColony, ad.ZoneId, "closed");
                OnClosed?.Invoke(ad);
            }, 3);
        }
    }
}
