// Stand-in for the Audience Network SDK (AudienceNetwork.NativeAd, AdChoices): a native ad for one
// placement whose texts the game lays out itself. A loaded ad answers its texts (stand-in texts
// naming the placement), before that they are null. The ad counts as false once disposed.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class NativeAd : Ad
    {
        readonly string placementId;
        bool disposed;

        public event Action NativeAdDidLoad;
        public event Action<string> NativeAdDidFailWithError;
#pragma warning disable CS0067 // the stand-in logs no native impressions and nobody taps its ads
        public event Action NativeAdWillLogImpression;
        public event Action NativeAdDidClick;
#pragma warning restore CS0067

        public NativeAd(string placementId) : base(placementId)
        {
            this.placementId = placementId;
        }

        public string AdvertiserName { get { return loaded ? "Stand-in advertiser (" + placementId + ")" : null; } }
        public string SocialContext { get { return loaded ? "Stand-in social context (" + placementId + ")" : null; } }
        public string Body { get { return loaded ? "Stand-in native ad body for placement " + placementId : null; } }
        public string SponsoredTranslation { get { return loaded ? "Sponsored" : null; } }
        public string CallToAction { get { return loaded ? "Install Now" : null; } }

        public void RegisterGameObject(GameObject gameObject)
        {
            Register(gameObject);
        }

        public void LoadAd()
        {
            Load(NativeAdDidLoad, NativeAdDidFailWithError);
        }

        // The views a tap on which would count as a tap on the ad. Nobody taps the stand-in's ads,
        // so it keeps nothing.
        public void RegisterGameObjectsForInteraction(RectTransform mediaView, RectTransform callToActionButton, RectTransform iconImage)
        {
        }

        public override void Dispose()
        {
            disposed = true;
            base.Dispose();
        }

        public static implicit operator bool(NativeAd ad)
        {
            return !ReferenceEquals(ad, null) && !ad.disposed;
        }
    }

    // The AdChoices icon component a native ad layout can carry; the game only declares a field of it.
    public class AdChoices : MonoBehaviour
    {
    }
}
