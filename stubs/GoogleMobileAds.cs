// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): banners and interstitials whose ads never load.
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
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize SmartBanner = new AdSize(-1, -2);

        public int Width { get; private set; }
        public int Height { get; private set; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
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
        public string adUnitId { get; private set; }
        // Host/test only: whether the (empty) banner view is currently shown, and whether it is destroyed.
        public bool visible { get; private set; }
        public bool destroyed { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            // A new banner view is shown as soon as it is created, as in the plug-in.
            visible = true;
        }

        // The request is sent but no ad ever arrives.
        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            visible = !destroyed;
        }

        public void Hide()
        {
            visible = false;
        }

        public void Destroy()
        {
            visible = false;
            destroyed = true;
        }
    }

    public class InterstitialAd
    {
        public string adUnitId { get; private set; }
        public bool destroyed { get; private set; }

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
        }

        // No interstitial ever loads.
        public bool IsLoaded()
        {
            return false;
        }

        // Nothing is loaded, so nothing is shown.
        public void Show()
        {
        }

        public void Destroy()
        {
            destroyed = true;
        }
    }
}
