// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): banners and interstitials whose ads never load unless a test's own call loads one.
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        // Host/test only: the banner view made last.
        public static BannerView last { get; private set; }

        // Host/test only: whether the (empty) banner view is currently shown.
        public bool visible { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            last = this;
            // A new banner view is shown as soon as it is created, as in the plug-in.
            visible = true;
        }

        // The request is sent but no ad ever arrives.
        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            visible = true;
        }

        public void Hide()
        {
            visible = false;
        }
    }

    public class InterstitialAd
    {
        // Host/test only: the interstitial made last.
        public static InterstitialAd last { get; private set; }

        public bool destroyed { get; private set; }
        // Host/test only: whether an ad was requested, has arrived, and was shown.
        public bool requested { get; private set; }
        public bool loaded { get; private set; }
        public bool shown { get; private set; }

        public InterstitialAd(string adUnitId)
        {
            last = this;
        }

        // The request is sent; its ad arrives only when the host calls load.
        public void LoadAd(AdRequest request)
        {
            requested = true;
        }

        // Host/test only: the requested ad arrives.
        public void load()
        {
            loaded = requested && !destroyed;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // Only a loaded ad is shown.
        public void Show()
        {
            shown = shown || loaded;
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }
}
