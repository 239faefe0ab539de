using UnityEngine;

/// <summary>
/// The coin shop panel.
/// </summary>
public class ShopCoinController : MonoBehaviour {

    public void show() {
        gameObject.SetActive(true);
    }
}
