/*
 * Marks its object as able to cause game over once its highest collider edge has dropped below the
 * bottom of the enclosing Canvas. The check repeats every frame through a
 * GameConditionOverCharacter added in Awake.
 */
using UnityEngine;

public class ConditionFallout : MonoBehaviour
{
    GameConditionOverCharacter conditionOver;
    float topWorldspaceOffset;
    float minimumY;

    void Awake() {
        conditionOver = gameObject.AddComponent<GameConditionOverCharacter>();
        conditionOver.isGameOverCount = false;
        conditionOver.isSelfishAtGameOver = true;
    }

    void Start() {
        // The distance from the pivot to the top collider edge is measured once, so later frames
        // only add it to the current position.
        topWorldspaceOffset = getTopColliderOnWorldspace() - transform.position.y;
        var canvas = UniGOFunc.getParent(transform, typeof(Canvas));
        var canvasRect = canvas.GetComponent<RectTransform>();
        // This is the world-space y of the canvas rect's bottom edge.
        minimumY = canvasRect.TransformPoint(canvasRect.rect.min).y;
        Debug.Log(topWorldspaceOffset + "_" + minimumY + "_" + GetComponents<Collider2D>().Length);
    }
    void Update() {
        conditionOver.isAvailableForGameOver = transform.position.y + topWorldspaceOffset < minimumY;
    }
    float getTopColliderOnWorldspace() {
        var colls = GetComponents<Collider2D>();
        // With no Collider2D the result stays NaN, and the comparison in Update is then always
        // false.
        var ret = float.NaN;
        foreach(var col in colls) {
            if(float.IsNaN(ret)) {
                ret = col.bounds.max.y;
            } else {
                if (ret < col.bounds.max.y)
                    ret = col.bounds.max.y;
            }
        }
        return ret;
    }


}
