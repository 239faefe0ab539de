/*
 * Plays a coin-collect effect. A coin group jumps to a start point and glides to a target, while
 * each child coin slides into the group's centre and rescales. The object carrying this component
 * stays hidden until the effect starts.
 */
using UnityEngine;

public class CollectedCoinController : MonoBehaviour {

    void Awake() {
        gameObject.SetActive(false);
    }

    public void collectedCoinAnimation(Transform coinsTransform,Transform moveFrom,Transform moveTo,float childScale,float childDuration,float parentDuration,
    bool destroyOnComplete = false) {
        
        // Removes iTweens left from an earlier call, so a repeated call restarts the motion
        // cleanly instead of stacking tweens.
        var itweens = coinsTransform.GetComponents<iTween>();
        foreach (var it in  itweens) {
            Destroy(it);
        }
        
        // A MoveFrom with time 0 snaps the group to the start position before the timed MoveTo
        // begins.
        iTween.MoveFrom(coinsTransform.gameObject,moveFrom.position,0);
        iTween.MoveTo(coinsTransform.gameObject,iTween.Hash(
            "position",moveTo.position,
            "easeType","linear",
            "time",parentDuration
        ));
        coinsTransform.gameObject.SetActive(true);

        for(int ix = 0; ix < coinsTransform.childCount; ix ++) {
            var child = coinsTransform.GetChild(ix);
            // Local target (0,0,0) pulls each child onto the group's own origin, so the coins
            // gather while the group travels.
            iTween.MoveTo(child.gameObject,iTween.Hash(
                "position",new Vector3(0,0,0),
                "islocal",true,
                "easeType","linear",
                "time",childDuration
            ));
            iTween.ScaleTo(child.gameObject,iTween.Hash(
                "x",childScale,
                "y",childScale,
                "easeType","linear",
                "time",childDuration
            ));
        }
        gameObject.SetActive(true);
        // When asked, the group is destroyed exactly when its travel tween ends.
        if (destroyOnComplete)
        Destroy(coinsTransform.gameObject,parentDuration);
    }
}
