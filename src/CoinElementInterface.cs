/*
 * Makes an object a collectible coin. Awake builds a key from the hierarchy path and sibling
 * index, and destroys the coin at once if GamePref has that key marked, so collected coins stay
 * gone. Start finds "CoinManager" and the icon that is its first child's first child. When a
 * collider tagged with any of hunterTags touches the coin, beAte collects it once. It plays the
 * sound, scales the coin, flies it to the icon and raises the saved and displayed totals by
 * coinValue. It then records the key and destroys the coin after 0.6 s.
 */
using UnityEngine;
using System.Collections;

public class CoinElementInterface : MonoBehaviour {

    public string[] hunterTags;
    public int coinValue = 10;
    public float scaleTo = 1.0f;
    private CoinController coinController;
    private RectTransform coinIconTransform;
    private AudioSource audioSource;

    private bool eated = false;

    private string coinPath;

    void Awake()
    {
        coinPath = UniGOFunc.getPath(transform) + "_" + transform.GetSiblingIndex();
        if (GamePref.isUnActiveObject(coinPath))
        {
            Destroy(this.gameObject);
        }
    }

    protected void Start()
    {
       
        coinController = GameObject.Find("CoinManager").GetComponent<CoinController>();
        coinIconTransform = coinController.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>();
        audioSource = GetComponent<AudioSource>();
    }

    protected void beAte()
    {
        // eated stops a second count when a collision and a trigger, or several contacts, arrive
        // for one coin.
        if (eated) {
            return;
        }
        eated = true;
        audioSource.Stop();
        audioSource.Play();
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", scaleTo, "y", scaleTo, "easeType", "linear", "time", .6f));
        // With every 2D collider off, nothing else can hit the coin while it flies to the icon.
        foreach (Collider2D c2d in GetComponents<Collider2D>())
        {
            c2d.enabled = false;
        }
        this.gameObject.AddComponent<ActionMoveTo2D>().init(coinIconTransform.position, 0.6f, coinIconTransform.pivot, 0);
        GamePref.addCoin(coinValue);
        GamePref.setUnActiveObject(coinPath);
        coinController.addCoin(coinValue, 0.6f);
        StartCoroutine(plusCoin(0.6f));
    }

    IEnumerator plusCoin(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Destroy(this.gameObject);  
    }

    protected void OnCollisionEnter2D(Collision2D collision)
    {
        if (UniversalFunc.isExist(collision.transform.tag, hunterTags))
        {
            beAte();
        }
    }

    protected void OnTriggerEnter2D(Collider2D other)
    {
        if (UniversalFunc.isExist(other.transform.tag, hunterTags))
        {
			beAte();
        }
    }
}
