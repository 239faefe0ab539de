/*
 * On game complete, spawns a StarExplode particle from Resources as a child, placed at the centre
 * of this object's rect.
 */
using UnityEngine;

public class ParticleAtGameComplete : MonoBehaviour {

    void Awake() {
        var animateAtGameComplete = gameObject.AddComponent<AnimateAtGameComplete>();
        animateAtGameComplete.animate.AddListener(onGameComplete);
    }

    void onGameComplete() {
        var particlePrefab = Resources.Load("StarExplode",typeof(ParticleSystem)) as ParticleSystem;
        var particle = ParticleSystem.Instantiate(particlePrefab,transform);
        particle.transform.position = transform.TransformPoint(GetComponent<RectTransform>().rect.center);
    }
}
