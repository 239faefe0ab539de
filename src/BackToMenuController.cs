/*
 * Button handlers that show an interstitial ad first, then load the main scene or the parent
 * scene.
 */
using UnityEngine;

public class BackToMenuController : MonoBehaviour {

    public void backToMainMenu() {
        GlobalFunction.showIntersitialAds();
        SceneSwitch.loadMainScene();
    }

    public void backToMapMenu() {
        GlobalFunction.showIntersitialAds();
        SceneSwitch.loadParentScene();
    }
}
