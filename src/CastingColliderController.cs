/*
 * Each frame sweeps this object's circle collider toward the mouse's world point, over exactly the
 * distance to it, and moves dot2d to where the circle stops at its first hit. Colliders on the
 * objects found for the tags Goal and Hunter are switched off during the cast so it passes through
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

public class CastingColliderController : MonoBehaviour {

	private CircleCollider2D circleCollider;
	private Transform dot2d;

	// Use this for initialization
	void Start () {
		circleCollider = GetComponent<CircleCollider2D>();
		dot2d = GameObject.Find("dot2d").transform;

	}

	void Update(){
		Vector2 mPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Vector2 pos = transform.position;
		RaycastHit2D hit2D = this.circleHit(mPos - pos, (mPos - pos).magnitude, new string[]{"Goal", "Hunter"});
		if(hit2D.transform != null)
			dot2d.position = hit2D.centroid;
	}

	private RaycastHit2D circleHit(Vector2 vector, float distance, string[] ignoreTag){
		GameObject[] gameObjects = UniGOFunc.getAllGameObjectbyTags(ignoreTag);
		return circleHit(vector, distance, gameObjects);
	}

	private RaycastHit2D circleHit(Vector2 vector, float distance, GameObject[] ignores){
		List<Collider2D> list = new List<Collider2D>();
		foreach(GameObject obj in ignores){
			foreach(Collider2D col in obj.GetComponents<Collider2D>()){
				if(col.enabled){
					list.Add(col);
					// Only colliders that were enabled are recorded, so the loop below re-enables
					// just those and leaves others off.
					col.enabled = false;
				}
			}
		}
		RaycastHit2D result = this.circleHit(vector, distance, 1);
		foreach(Collider2D col in list){
			col.enabled = true;
		}
		return result;
	}

	private RaycastHit2D circleHit(Vector2 vector, float distance, int length){
		RaycastHit2D[] raycastHit2D = new RaycastHit2D[length];
		circleCollider.Cast(vector, raycastHit2D, distance, false);
		// With one slot the last index is 0, the first hit; with no hit the slot keeps its
		// default, whose transform is null, as Update checks.
		return raycastHit2D[raycastHit2D.Length - 1];
	}


}
