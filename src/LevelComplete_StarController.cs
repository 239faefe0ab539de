using UnityEngine;
using UnityEngine.UI;

public class LevelComplete_StarController : MonoBehaviour {

    public AudioClip starAudio;
    public Sprite starEnable;
    public Sprite starDisable;

    private AudioSource audioSource;

	// Use this for initialization
	void Start () {
        audioSource = GetComponent<AudioSource>();
	}
	
    /// <summary>
    /// Hides the star image of every child at index number or higher; it never re-enables one, so
    /// each instance must be set once.
    /// </summary>
    private void setStar(int number) {
        for (int i = 0; i < transform.childCount; i++) {
            if(i >= number) {
                transform.GetChild(i).GetChild(0).GetComponent<Image>().enabled = false;
            }
        }
    }

    public void setValue(int value) {
        setStar(value);
    }
    /// <summary>
    /// Function dedicate for animation function.
    /// </summary>
    /// <param name="id">the current star count.</param>
    public void playSound(int id) {
        // Called from an animation event; plays the sound only for stars that setValue left
        // visible.
        if (transform.GetChild(id).GetChild(0).GetComponent<Image>().enabled == true) {// check star enabled or not
            audioSource.PlayOneShot(starAudio);
        }
    }

}
