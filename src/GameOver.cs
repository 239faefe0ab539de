/*
 * Handler that shows an interstitial ad and then calls SceneSwitch.loadScene.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
    public void reset()
    {
        GlobalFunction.showIntersitialAds();
        SceneSwitch.loadScene();
    }
}
