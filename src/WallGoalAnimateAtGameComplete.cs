/*
 * On game complete, this object's Image is turned red through parseColor("ff0000").
 */
using UnityEngine;
using UnityEngine.UI;

public class WallGoalAnimateAtGameComplete : MonoBehaviour {

    void Awake() {
        var animateAtGameComplete = gameObject.AddComponent<AnimateAtGameComplete>();
        animateAtGameComplete.animate.AddListener(onGameComplete);
    }

    void onGameComplete() {
        GetComponent<Image>().color = UniversalFunc.parseColor("ff0000");
    }

}
