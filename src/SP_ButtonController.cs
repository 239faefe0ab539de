/*
 * Toggle button that slides the spawner pane in and out. A click inside its rect flips the state
 * through setToShow, which SpawnerPane also calls when an item is picked up or released. setToShow
 * moves the pane's parent toward the canvas's top-right x using an ActionMoveTo2D and plays the
 * matching button animation.
 */
using UnityEngine;

public class SP_ButtonController : MonoBehaviour {

    private SpawnerPane paneController;
    private Animator anim;
    private RectTransform recttransform;
    private bool isShow;
    private RectTransform canvas;

    private void Start () {
        anim = GetComponent<Animator>();
        paneController = transform.parent.GetComponent<SpawnerPane>();
        recttransform = GetComponent<RectTransform>();
    }

	private void Update () {
        var mousePosition = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if(Input.GetMouseButtonDown(0) && UniGOFunc.isRectOverlapPoint(recttransform,mousePosition)) {
            if (isShow) {
                setToShow(false);
            } else {
                setToShow(true);
            }
        }
	}

    public void setToShow(bool show) {
        var targetTransform = paneController.rectransform.parent.GetComponent<RectTransform>();
        // Removes any slide still running so that the new one does not compete with it.
        UniGOFunc.removeAllComponent(targetTransform, typeof(ActionMoveTo2D));
        // The canvas is looked up once, on first use, and then cached.
        if (canvas == null) canvas = UniGOFunc.getParent(transform, typeof(Canvas)).GetComponent<RectTransform>();

        // World position of the canvas rect's top-right corner; only its x is used as the slide
        // target.
        var canvasRect = (Vector2)canvas.TransformPoint(canvas.rect.max);
        

        if (show) {
            Vector2 position = new Vector2(canvasRect.x, targetTransform.position.y);
            // Both branches use the same target point and differ only in the third argument passed
            // to init.
            targetTransform.gameObject.AddComponent<ActionMoveTo2D>().init(position, 0.3f, new Vector2(1f, 0.5f), 0f);
        } else {
            Vector2 position = new Vector2(canvasRect.x, targetTransform.position.y);
            targetTransform.gameObject.AddComponent<ActionMoveTo2D>().init(position, 0.3f, new Vector2(0f, 0.5f), 0f);
        }
        isShow = show;
        if (!show) {
            // The button plays "normal" when the pane is hidden and "hide" when it is shown.
            anim.Play("normal");
        } else {
            anim.Play("hide");
        }
    }

    public bool isShowing() {
        return isShow;
    }
}
