/*
 * Makes a goal complete while at least one tagged hunter is on it. A hunter counts as owned when
 * it collides with the goal's body. It is released only when it leaves the trigger of the
 * OwningArea child. The owned list is what drives the completion flag.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System;

public class Map4_SolidGoalController : MonoBehaviour {

    GameConditionCompleteCharacter affactableCharacter;

    [NonSerialized]
    public List<Transform> ownedHunters = new List<Transform>();
    public string[] hunterTags;
    public bool noneCountAtComplete;

    void Awake() {
        affactableCharacter = gameObject.AddComponent<GameConditionCompleteCharacter>();
        // Inspector values are already applied in Awake, so the inverted flag takes effect before
        // the first check.
        affactableCharacter.isGameCompleteCount = !noneCountAtComplete;
    }

    void Start() {
        // Only objects whose tags are in hunterTags reach the callbacks.
        var coll = gameObject.AddComponent<CollisionEnterExitCallback2D>();
        var owningArea = (transform.Find("OwningArea")).gameObject.AddComponent<TriggerEnterExitCallback2D>();
        coll.acceptTags = hunterTags;
        owningArea.acceptTags = hunterTags;
        coll.onCollisionEnter.AddListener(onHunterEnter);
        owningArea.onTriggerExit.AddListener(onHunterExit);
    }

    void onHunterEnter(GameObject obj,Collision2D coll) {
        // Repeated collisions by the same hunter do not add a second entry.
        if (!ownedHunters.Contains(coll.transform)) {
            ownedHunters.Add(coll.transform);
            
        } 
        updateOwned();
    }

    void onHunterExit(GameObject obj,Collider2D coll) {
        // A hunter that was never recorded is ignored by Remove, and the flag is simply
        // recomputed.
        ownedHunters.Remove(coll.transform);
        updateOwned();
    }

    void updateOwned() {
        if (ownedHunters.Count > 0) {
            affactableCharacter.isAvailableForGameComplete = true;
        } else {
            affactableCharacter.isAvailableForGameComplete = false;
        }
    }

    public Transform[] getOwnedObject() {
        return ownedHunters.ToArray();
    }
}
