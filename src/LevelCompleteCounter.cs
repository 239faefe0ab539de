/*
 * Shows its object and plays the counting animation while the win timer runs. It hides itself
 * after 3 seconds or when stopCount is called. The counting flag keeps repeated Count calls from
 * restarting it, and countCompleted fires onCounterComplete at most once per instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class LevelCompleteCounter : MonoBehaviour {

    public string idleAnimation;
    public string countingAnimation;
    public UnityEvent onCounterComplete = new UnityEvent();

    private Animator anim;

    private bool counting;
    private bool completed;

	void Awake() {
        anim = GetComponent<Animator>();
        // Counting begins as soon as the object loads, so the first Count calls from outside
        // return until it hides.
        Count();
    }

    public void Count() {
        if (counting) {
            return;
        }
        counting = true;
        gameObject.SetActive(true);
        anim.Play(countingAnimation,-1,0f);
        // Cancels any earlier auto-hide, so only the newest 3-second timer can hide the object.
        StopAllCoroutines();
        StartCoroutine(autoDeactive(3f));
    }

    private IEnumerator autoDeactive(float time) {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
        counting = false;
    }

    public void stopCount() {
        if (!counting) {
            return;
        }
        counting = false;
        // Deactivating the object also stops a pending autoDeactive coroutine.
        gameObject.SetActive(false);
        anim.Play(idleAnimation);
    }

    public bool Counting() {
        return counting;
    }

    public void countCompleted() {
        if (completed) {
            return;
        }
        completed = true;
        onCounterComplete.Invoke();
    }

}
