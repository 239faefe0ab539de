/*
 * Decides the outcome of a trigger goal. Hunters count as owned from entering this goal's trigger
 * until they leave the OwningArea child. Each frame it tracks for each hunter whether it is idle,
 * at or above the goal, and still near the canvas. The level completes when something is owned and
 * every hunter has settled. It fails when nothing is owned and every hunter has fallen out of the
 * canvas, or, with checkPosition on, every hunter is idle below the goal.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System;

public class Map4_TriggerGoalConroller : MonoBehaviour {

    Animator anim;
    GameConditionCompleteCharacter affactableCharacter;
    GameConditionOverCharacter conditionOver;
    Rigidbody2D[] hunters;
    bool[] isHuntersIdle;
    bool[] isHuntersOn;
    public bool checkPosition = true;
    bool[] isHuntersInCanvas;
    RectTransform canvas;

    [NonSerialized]
    public List<Transform> ownedHunters = new List<Transform>();
    public string[] hunterTags;
    
    void Awake() {
        affactableCharacter = gameObject.AddComponent<GameConditionCompleteCharacter>();
        conditionOver = gameObject.AddComponent<GameConditionOverCharacter>();
        conditionOver.isSelfishAtGameOver = true;
        conditionOver.isGameOverCount = false;
        var coll = gameObject.AddComponent<TriggerEnterExitCallback2D>();
        var owningArea = (transform.Find("OwningArea")).gameObject.AddComponent<TriggerEnterExitCallback2D>();
        coll.acceptTags = hunterTags;
        owningArea.acceptTags = hunterTags;
        coll.onTriggerEnter.AddListener(onHunterEnter);
        owningArea.onTriggerExit.AddListener(onHunterExit);
        anim = GetComponent<Animator>();

        // Hunters are gathered after 0.2 s. Until then the arrays are null: isAllIdle gives true
        // and both not-available checks give false, so no game over can be raised.
        Invoke("updateHunters",0.2f);
    }

    void updateHunters() {
        var hunterObjects = UniGOFunc.getAllGameObjectbyTags(hunterTags);
        hunters = new Rigidbody2D[hunterObjects.Length];
        isHuntersIdle = new bool[hunterObjects.Length];
        isHuntersOn = new bool[hunterObjects.Length];
        isHuntersInCanvas = new bool[hunterObjects.Length];
        for(int ix = 0; ix < hunterObjects.Length; ix ++) {
            hunters[ix] = hunterObjects[ix].GetComponent<Rigidbody2D>();
            // Every hunter starts counted as idle, above the goal and inside the canvas.
            isHuntersIdle[ix] = true;
            isHuntersOn[ix] = true;
            isHuntersInCanvas[ix] = true;
        }
    }

    void updateUnder() {
        if (hunters == null || hunters.Length == 0)
            return;
        if (canvas == null) {
            canvas = UniGOFunc.getParent(transform,typeof(Canvas)).GetComponent<RectTransform>();
        }
        // World-space bottom edge of the enclosing Canvas.
        var botPos = canvas.TransformPoint(canvas.rect.min);
        var selfPos = ((Vector2) transform.TransformPoint(GetComponent<RectTransform>().rect.center));
        for(int ix = 0; ix < hunters.Length; ix++) {
            var hunterPos = ((Vector2) hunters[ix].transform.TransformPoint(hunters[ix].GetComponent<RectTransform>().rect.center));
            // A hunter is on when its rect centre is at or above the goal's rect centre.
            isHuntersOn[ix] = hunterPos.y >= selfPos.y;
            // A hunter stays inside the canvas until its centre is more than 10 world units below
            // the canvas bottom.
            isHuntersInCanvas[ix] = hunterPos.y >= botPos.y - 10; // offset
        }
    }

    void updateIdle() {
        if (hunters == null || hunters.Length == 0)
            return;
        for(int ix = 0; ix < hunters.Length; ix++) {
            // Hysteresis: speed below 1 means idle and above 10 means moving. Between them the
            // previous state is kept, so a speed of 5 does not change the flag.
            if(hunters[ix].velocity.magnitude < 1) {
                isHuntersIdle[ix] = true;
            } else if(hunters[ix].velocity.magnitude > 10){
                isHuntersIdle[ix] = false;
            }
        }
    }

    bool isAllIdle() {
        if (hunters == null || hunters.Length == 0)
            return true;
        foreach(var idle in isHuntersIdle) {
            if(!idle)
            return false;
        }
        return true;
    }

    /// <summary>
    /// True only when every hunter is below the goal.
    /// </summary>
    bool isNotAvailableForPlay() {
        if (hunters == null || hunters.Length == 0)
            return false;
        foreach(var onTrigger in isHuntersOn) {
            if(onTrigger)
            return false;
        }
        return true;
    }
    /// <summary>
    /// True only when every hunter has left the canvas.
    /// </summary>
    bool isForceNotAvailableForPlay() {
        if (hunters == null || hunters.Length == 0)
            return false;
        foreach(var onTrigger in isHuntersInCanvas) {
            if(onTrigger)
            return false;
        }
        return true;
    }
    void Update() {
        updateIdle();
        updateUnder();
        var allIdle = isAllIdle();
        var availableForPlay = !isNotAvailableForPlay();
        // With checkPosition off, the below-goal rule can never cause game over; only falling out
        // of the canvas still can.
        if (!checkPosition)
            availableForPlay = true;
        var forceNotAvailableForPlay = isForceNotAvailableForPlay();
        if ((ownedHunters.Count == 0 && forceNotAvailableForPlay) || (ownedHunters.Count == 0 && allIdle && !availableForPlay)) {
            conditionOver.isAvailableForGameOver = true;
        } else {
            conditionOver.isAvailableForGameOver = false;
        }

        // Completion also waits for all hunters to be idle, so an owned hunter still moving fast
        // does not finish the level.
        if (ownedHunters.Count > 0 && allIdle) {
            affactableCharacter.isAvailableForGameComplete = true;
        } else {
            affactableCharacter.isAvailableForGameComplete = false;
        }
    }
    void onHunterEnter(GameObject obj,Collider2D coll) {
        if (!ownedHunters.Contains(coll.transform)) {
            ownedHunters.Add(coll.transform);
            
        } 
        updateOwned();
    }

    void onHunterExit(GameObject obj,Collider2D coll) {
        ownedHunters.Remove(coll.transform);
        updateOwned();
    }

    void updateOwned() {
        // The Animator's Goaled flag follows whether anything is owned.
        anim.SetBool("Goaled",ownedHunters.Count > 0);
    }

    public Transform[] getOwnedObject() {
        return ownedHunters.ToArray();
    }

    
}
