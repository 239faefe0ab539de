/*
 * Static helpers for UI buttons. Banner and interstitial calls go to ShowAdmob.Instance, purchases
 * go to PurchaseInappHandler.mInstance, and rewarded video goes to AdManager.Instance. The rate
 * and more-games actions open store pages through Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public static class GlobalFunction {
    /// <summary>
    /// Five coin prices in ascending order.
    /// </summary>
    internal static int[] shopCoinPrice = new int[] { 1000, 3500, 8000, 13000, 40000 };

    public static void showAds(bool show) {
        if (show) {
            ShowAdmob.Instance.showBanner();
        } else {
            ShowAdmob.Instance.hideBanner();
        }
    }

    public static void showIntersitialAds() {
        ShowAdmob.Instance.ShowInterstitial();
    }

    /// <summary>
    /// The int event is passed through so the purchase or ad handler can invoke it on success.
    /// </summary>
    public class IntEvent : UnityEvent<int> { };

    public static void purchase(int buttonID, IntEvent onSuccessEvent) {
        PurchaseInappHandler.mInstance.Purchase(onSuccessEvent, buttonID);
    }

    public static void videoButtonClicked(IntEvent onSuccessEvent) {
        // The second argument is always an empty string.
        AdManager.Instance.ShowAd(onSuccessEvent, string.Empty);
    }

    public static void rateButtonClicked() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.fenvazo.barinphysicsbox");
    }

    public static void moreGameClicked() {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }
}
