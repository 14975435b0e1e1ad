// Stand-in for the AdColony SDK (AdColony): the option and data classes the AdColony adapters fill
// in or receive (AppOptions, UserMetadata, AdOptions, AdOrientationType, Zone, InterstitialAd).
// They only carry what the adapters set.
namespace AdColony
{
    public enum AdOrientationType
    {
        AdColonyOrientationPortrait,
        AdColonyOrientationLandscape,
        AdColonyOrientationAll
    }

    public class UserMetadata
    {
        public int Age { get; set; }
    }

    public class AppOptions
    {
        public bool GdprRequired { get; set; }
        public string GdprConsentString { get; set; }
        public UserMetadata Metadata { get; set; }
        public AdOrientationType AdOrientation { get; set; }
    }

    public class AdOptions
    {
        public bool ShowPrePopup { get; set; }
        public bool ShowPostPopup { get; set; }
    }

    // A zone the app was configured with.
    public class Zone
    {
        internal readonly string identifier;

        internal Zone(string identifier)
        {
            this.identifier = identifier;
        }

        public override string ToString()
        {
            return identifier;
        }
    }

    // A filled ad of one zone; it can be shown once.
    public class InterstitialAd
    {
        internal bool shown;

        internal InterstitialAd(string zoneId)
        {
            ZoneId = zoneId;
        }

        public string ZoneId { get; private set; }
    }
}
