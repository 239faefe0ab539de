/*
 * Drag-and-drop spawner pane. On Start it stacks one instance of each prefab from top to bottom
 * inside the pane's rect, with physics off. Pressing on an item lifts it onto the canvas and shows
 * the reuse button; while the item is dragged, flags record whether the pointer is over the pane,
 * over the reuse button, or elsewhere. On release over the pane or the reuse button the item snaps
 * back to its slot; otherwise it drops into the world with physics and its ActionTransform on.
 * transforms and components are parallel arrays, and drop keeps them aligned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SpawnerPane : MonoBehaviour {

    public float topOffset;
    public float itemDistance;
    public RectTransform[] prefabs;

    private RectTransform[] transforms;
    /// <summary>
    /// Rigidbody2D and Collider2D components of each item, at the same index as in transforms.
    /// </summary>
    private Component[][] components;

    [HideInInspector]
    public RectTransform rectransform;
    [HideInInspector]
    public RectTransform button;
    [HideInInspector]
    public RectTransform reusebutton;

    private SP_ButtonController buttonController;
    private ReuseButtonController reuseController;
    private Vector2 startPoint = Vector2.zero;
    private Transform canvas;
    private RectTransform touching;
    private int touchingID;

    [HideInInspector]
    public bool isInReuseButton;
    [HideInInspector]
    public bool isReuse = true;

    private void Start() {
        // Child order is fixed: 0 is the toggle button, 1 is the reuse button and 2 is the item
        // area.
        rectransform = gameObject.transform.GetChild(2).GetComponent<RectTransform>();
        transforms = new RectTransform[prefabs.Length];
        components = new Component[prefabs.Length][];
        // World-space offset from the pane's center up to its top edge, minus topOffset, used as
        // the running top for stacking.
        var height = rectransform.lossyScale.y*rectransform.rect.height/2 - topOffset;
        for (int i = 0; i < prefabs.Length; i++) {
            // Each item's world height. For example, pane scale 0.01, prefab scale 1 and rect
            // height 200 give 2, so the next item starts 2 + itemDistance lower.
            var itemHeight = rectransform.lossyScale.y * prefabs[i].localScale.y * prefabs[i].rect.height;
            // The instance's center is placed half its height below the current top.
            transforms[i] = GameObject.Instantiate(prefabs[i], new Vector3(rectransform.position.x, rectransform.position.y + height - itemHeight / 2, 100), prefabs[i].rotation, rectransform);
            transforms[i].localScale = prefabs[i].localScale;
            transforms[i].gameObject.SetActive(true);
            transforms[i].localPosition = new Vector3(transforms[i].localPosition.x, transforms[i].localPosition.y, 0);
            // Items sitting in the pane do not run their ActionTransform until they are dropped.
            setActioning(transforms[i], false);
            height -= itemHeight + itemDistance;
            components[i] = UniGOFunc.getAllComponents(transforms[i], new Type[] { typeof(Rigidbody2D), typeof(Collider2D) });
            // Physics stays off while the item is in the pane, so it does not fall or collide
            // there.
            UniGOFunc.enableRigidBody2D(components[i], false);
        }
        button = transform.GetChild(0).GetComponent<RectTransform>();
        buttonController = button.GetComponent<SP_ButtonController>();
        reusebutton = transform.GetChild(1).GetComponent<RectTransform>();
        reuseController = reusebutton.GetComponent<ReuseButtonController>();
        canvas = UniGOFunc.getParent(transform, typeof(Canvas));
    }

	private void Update () {
        Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // A press starts a drag only when no item is already held.
        if (Input.GetMouseButtonDown(0) && touching == null) {
            

            if (UniGOFunc.isRectOverlapPoint(rectransform, mousePosition)) {
                RectTransform firstOverlap = UniGOFunc.getRectOverlapPoint(transforms, mousePosition);
                if (firstOverlap != null) {
                    touching = firstOverlap;
                    isReuse = true;
                    isInReuseButton = false;
                    // Remembers the local slot so that reuse can put the item back there.
                    startPoint = touching.localPosition;

                    // Reparenting to the canvas lets the item move outside the pane's area.
                    touching.SetParent(canvas);

                    reusebutton.gameObject.SetActive(true);
                    // The pane slides away while an item is being dragged.
                    buttonController.setToShow(false);
                }
            } else if (UniGOFunc.isRectOverlapPoint(button, mousePosition)) {

            } else if(buttonController.isShowing()) {
                //hide it, because not need click spawner
                buttonController.setToShow(false);
            }
        }

        // The pane is checked before the reuse button, so a point that overlaps both counts as
        // over the pane.
        if (Input.GetMouseButton(0) && touching != null) {
            touching.position = mousePosition;
            if (UniGOFunc.isRectOverlapPoint(rectransform, mousePosition)) {
                isReuse = true;
                isInReuseButton = false;
                reuseController.updateState(false);
            } else if (UniGOFunc.isRectOverlapPoint(reusebutton, mousePosition)) {
                isInReuseButton = true;
                isReuse = true;
                reuseController.updateState(true);
            } else {
                isReuse = false;
                isInReuseButton = false;
                reuseController.updateState(false);
            }
        }

        if (Input.GetMouseButtonUp(0) && touching != null) {
            if (isReuse) {
                reuse(touching, startPoint);
            } else if (isInReuseButton) {
                reuse(touching, startPoint);
            } else {
                //drop to world
                Debug.Log("drop" + touching.name);
                drop(touching);
            }
            // Every release slides the pane back into view and hides the reuse button.
            buttonController.setToShow(true);
            touching = null;
            reusebutton.gameObject.SetActive(false);
        }
	}

    private void reuse(RectTransform item, Vector2 position) {
        item.SetParent(rectransform);
        item.localPosition = position;
    }

    private void drop(RectTransform item) {
        // The index is found before the arrays are rebuilt, so the matching components entry is
        // the one removed.
        var componentID = getID(item, transforms);
        // When the item is not found, getID returns -1: physics is not enabled and no components
        // entry is removed.
        if (componentID >= 0) {
            UniGOFunc.enableRigidBody2D(components[componentID],true);
        }
        
        setActioning(item, true);
        List<RectTransform> list = new List<RectTransform>();
        foreach (var i in transforms) {
            if (i != item) list.Add(i);
        }
        transforms = list.ToArray();
        List<Component[]> list1 = new List<Component[]>();
        for (int i = 0; i<components.Length; i++) {
            if (i != componentID) list1.Add(components[i]);
        }
        components = list1.ToArray();
    }

    /// <summary>
    /// Does nothing for transforms that have no ActionTransform.
    /// </summary>
    public void setActioning(Transform transform, bool running) {
        var action = transform.GetComponent<ActionTransform>();
        if (action != null) {
            action.running = running;
        }
    }

    /// <summary>
    /// Linear search by reference.
    /// </summary>
    private int getID(RectTransform transform, RectTransform[] list) {
        for (int i = 0; i<list.Length; i++) {
            if (list[i] == transform) return i;
        }
        return -1;
    }
}
