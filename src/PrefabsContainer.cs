/*
 * Spawns one copy of prefab as a child on Start, placed at the prefab's world position and
 * rotation and given the prefab's world scale as its local scale.
 */
using UnityEngine;

public class PrefabsContainer : MonoBehaviour {

	public Transform prefab;

    private Transform generated;

    void Start () {
        generated = GameObject.Instantiate(prefab, prefab.position, prefab.rotation, transform);
        generated.localScale = prefab.lossyScale;
	}
}
