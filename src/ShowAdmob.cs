using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Singleton kept across scene loads that shows the AdMob banner and interstitial ads.
/// </summary>
public class ShowAdmob : MonoBehaviour {

    private static ShowAdmob mInstance = null;
    private string bannerID = "YOUR_ADMOB_BANNER_ID";
    private string interstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";
    private BannerView bannerView;
    private InterstitialAd interstitial;

    public static ShowAdmob Instance {
        get {
            if (mInstance == null) {
                // Uses the scene's copy if there is one, otherwise makes its own object.
                mInstance = FindObjectOfType<ShowAdmob>();
                if (mInstance == null) {
                    mInstance = new GameObject("ShowAdmob").AddComponent<ShowAdmob>();
                }
                DontDestroyOnLoad(mInstance.gameObject);
            }
            return mInstance;
        }
    }

    public void showBanner() {
        // The banner is requested once and only shown again afterwards.
        if (bannerView == null) {
            bannerView = new BannerView(bannerID, AdSize.SmartBanner, AdPosition.Bottom);
            bannerView.LoadAd(new AdRequest.Builder().Build());
        }
        bannerView.Show();
    }

    public void hideBanner() {
        if (bannerView != null) {
            bannerView.Hide();
        }
    }

    public void ShowInterstitial() {
        // An interstitial that has not loaded is not shown; one is requested for next time instead.
        if (interstitial != null && interstitial.IsLoaded()) {
            interstitial.Show();
            interstitial.Destroy();
            interstitial = null;
        }
        if (interstitial == null) {
            interstitial = new InterstitialAd(interstitialID);
            interstitial.LoadAd(new AdRequest.Builder().Build());
        }
    }
}
