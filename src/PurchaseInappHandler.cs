using UnityEngine;
using Store;

/// <summary>
/// Scene-wide singleton kept across scene loads that buys the shop's coin packs.
/// </summary>
public class PurchaseInappHandler : MonoBehaviour {

    public static PurchaseInappHandler mInstance = null;

    void Awake() {
        // A second copy arriving with a new scene is removed, as AdManager does.
        if (mInstance) {
            Destroy(gameObject);
        } else {
            mInstance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void Purchase(GlobalFunction.IntEvent onSuccess, int buttonID) {
        // Each shop button sells its own pack, worth the coins listed for that button.
        int coins = GlobalFunction.shopCoinPrice[buttonID];
        StoreService.purchase("coin_pack_" + buttonID, (bool paid) => {
            if (paid) {
                onSuccess.Invoke(coins);
            }
        });
    }
}
