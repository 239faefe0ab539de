/*
 * Plays the clips named in audioName, loaded from Resources, in random order without repeating the
 * previous pick. When dontDestroyOnLoad is set, Start keeps the first instance alive across scene
 * loads and destroys any later copy before it plays. playSoundLoop waits, plays a clip, then
 * starts a new copy of itself that waits for that clip's length. lastID is static, so the
 * no-repeat rule carries across instances.
 */
using UnityEngine;
using System.Collections;

public class AutomaticLoopAudioController : MonoBehaviour
{
    public static AutomaticLoopAudioController instance;
    public bool dontDestroyOnLoad = true;

    public string[] audioName;
    private AudioSource audioSource;

    void Start()
    {
        if (dontDestroyOnLoad)
        {
            if (instance == null)
            {
                instance = this;
                GameObject.DontDestroyOnLoad(this.gameObject);
            }
            else
            {
                Destroy(this.gameObject);
                return;
            }
        }   

        audioSource = GetComponent<AudioSource>();
        StartCoroutine(playSoundLoop(0));
    }

    private IEnumerator playSoundLoop(float delay)
    {
        yield return new WaitForSeconds(delay);
        int randomID = Random.Range(0, audioName.Length);
        // Rerolls only when there are two or more names; with one name the loop could never find a
        // different index.
        if (audioName.Length > 1)
        {
            while (lastID == randomID) randomID = Random.Range(0, audioName.Length);
        }
        lastID = randomID;
        float length = playSound(randomID);
        StartCoroutine(playSoundLoop(length));
    }

    private float playSound(int id)
    {
        audioSource.Stop();
        audioSource.clip = (AudioClip)Resources.Load(audioName[Mathf.Max(0, Mathf.Min(id, audioName.Length))], typeof(AudioClip));
        audioSource.Play();

        return audioSource.clip.length;
    }

    private static int lastID = -1;
    /// <summary>
    /// When this object uses dontDestroyOnLoad, it also destroys the kept instance and clears it,
    /// so the next controller's Start can claim it.
    /// </summary>
    public void destroyBackgroundMusic()
    {
        if (dontDestroyOnLoad)
        {   
            Destroy(instance.gameObject);
            instance = null;
        }
        Destroy(this.gameObject);
    }
}
