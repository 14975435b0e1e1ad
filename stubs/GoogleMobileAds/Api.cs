// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): MobileAds, AdRequest and its
// Builder, AdSize, AdPosition and AdFailedToLoadEventArgs, as the AdMob adapters use them.
// Initialization always succeeds; a request keeps what the adapter put in it.
using System;
using System.Collections.Generic;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            AdCallbacks.Print(appId, "initialized");
        }
    }

    public class AdRequest
    {
        internal bool? tagForChildDirectedTreatment;
        internal readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        AdRequest()
        {
        }

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                request.tagForChildDirectedTreatment = tagForChildDirectedTreatment;
                return this;
            }

            public Builder AddExtra(string key, string value)
            {
                request.extras[key] = value;
                return this;
            }

            /// <summary>
            /// Build hands back the builder's one request, so later builder calls change requests
            /// already built; the real Builder makes a new AdRequest on each Build.
            /// </summary>
            public AdRequest Build()
            {
                return request;
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner");
        public static readonly AdSize IABBanner = new AdSize("IABBanner");
        public static readonly AdSize Leaderboard = new AdSize("Leaderboard");
        public static readonly AdSize MediumRectangle = new AdSize("MediumRectangle");
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

        /// <summary>
        /// Sizes here carry only a name, with no width or height.
        /// </summary>
        readonly string name;

        AdSize(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom,
        Center,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
