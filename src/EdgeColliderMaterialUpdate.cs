/*
 * At start, finds the scene's EdgeColliderController and assigns physicsMaterial as the shared
 * material of each Collider2D on that object and on the objects UniGOFunc.getAllChildren returns
 * for it.
 */
using UnityEngine;

public class EdgeColliderMaterialUpdate : MonoBehaviour {

    public PhysicsMaterial2D physicsMaterial;

	// Use this for initialization
	void Start () {
        EdgeColliderController escController = FindObjectOfType<EdgeColliderController>();
        GameObject[] childs = UniGOFunc.getAllChildren(escController.gameObject);
        applyMaterial(escController.transform, physicsMaterial);
        foreach (GameObject child in childs) {
            applyMaterial(child.transform, physicsMaterial);
        }
	}

    /// <summary>
    /// Touches only colliders on the given transform itself; Start passes each child in separately.
    /// </summary>
    public void applyMaterial(Transform transform, PhysicsMaterial2D material) {
        Collider2D[] colliders = transform.GetComponents<Collider2D>();
        foreach (Collider2D c in colliders) {
            c.sharedMaterial = material;
        }
    }

}
