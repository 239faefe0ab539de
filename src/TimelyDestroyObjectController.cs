/*
 * Counts duration down while the game runs, shows the remaining fraction on the Counter/Top image,
 * and destroys the object when the time runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimelyDestroyObjectController : MonoBehaviour {

    
    public float duration;
    public float maximumTime;

    Image counter;

    void Awake() {
        counter = transform.Find("Counter/Top").GetComponent<Image>();
    }

    void Update() {
        counter.fillAmount = duration / maximumTime;
        // The countdown is frozen while the time scale is 0.
        if(Time.timeScale != 0)
        duration -= Time.deltaTime;
        if (duration <= 0)
            destroyMe();
    }

    void destroyMe() {
        Destroy(gameObject);
    }
}
