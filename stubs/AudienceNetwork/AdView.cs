// Stand-in for the Audience Network SDK (AudienceNetwork.AdView, AdSize, AdPosition): a banner for
// one placement. Show puts a loaded banner on screen at the given position and returns true (false
// while nothing is loaded); Dispose takes it off the screen for good.
using System;

namespace AudienceNetwork
{
    public enum AdSize
    {
        BANNER_HEIGHT_50,
        BANNER_HEIGHT_90,
        RECTANGLE_HEIGHT_250
    }

    public enum AdPosition
    {
        TOP,
        BOTTOM
    }

    public class AdView : Ad
    {
        readonly AdSize size;

        public event Action AdViewDidLoad;
        public event Action<string> AdViewDidFailWithError;
#pragma warning disable CS0067 // the stand-in logs no banner impressions and nobody taps its banners
        public event Action AdViewWillLogImpression;
        public event Action AdViewDidClick;
#pragma warning restore CS0067

        public AdView(string placementId, AdSize size) : base(placementId)
        {
            this.size = size;
        }

        public void LoadAd()
        {
            Load(AdViewDidLoad, AdViewDidFailWithError);
        }

        public bool Show(AdPosition position)
        {
            if (loaded)
            {
                Print("shown (" + position + ", " + size + ")");
            }
            return loaded;
        }

        public override void Dispose()
        {
            if (loaded)
            {
                Print("hidden");
            }
            base.Dispose();
        }
    }
}
