/*
 * Shows the saved coin total in its first child's Text and animates it with a count-up when
 * updateUI runs. addCoin tracks coins gained in this scene in addedCoin, but the animation target
 * is always re-read from GamePref, so the new total must already be saved there. showShopCoin
 * creates the ShopCoins prefab under the nearest Canvas once, then reuses it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinController : MonoBehaviour {

    private Text textNumber;

    [HideInInspector]
    public int currentCoin;
    [HideInInspector]
    public int addedCoin;

    void Start() {
        currentCoin = GamePref.getCoin();
        textNumber = transform.GetChild(0).GetComponent<Text>();
        textNumber.text = currentCoin.ToString();
        // Until Start has run, valueCount is null and updateUI does nothing.
        valueCount = GetComponentInChildren<Text>().gameObject.AddComponent<TextValueCountTo>();
    }

    void Update() {

    }

    public void addCoin(int addValue, float updateUIDelay = 0f) {
        addedCoin += addValue;
        updateUI(updateUIDelay);
    }

    private TextValueCountTo valueCount;
    public void updateUI(float delay = 0f, float duration = 0.6f) {
        if (valueCount != null) {
            valueCount.newValueTo(GamePref.getCoin(),duration,delay);
        }
    }

    private ShopCoinController shopCoin;
    public void showShopCoin() {
        if (shopCoin == null) {
            shopCoin = (Instantiate(Resources.Load("ShopCoins",typeof(Transform)), UniGOFunc.getParent(transform,typeof(Canvas))) as Transform).GetComponent<ShopCoinController>();
        }
        shopCoin.show();
    }

}
