/*
 * Acts as a star pickup. The first collision or trigger from an object whose tag is in hunterTags
 * adds one star through Map2P2Function.instance and destroys this object.
 */
using UnityEngine;

public class Map2P2StarManager : MonoBehaviour
{

    public string[] hunterTags;
    public float scaleTo = 1;
    /// <summary>
    /// Stops a collision and a trigger in the same step from counting the star twice.
    /// </summary>
    bool eated;

    protected void beAte()
    {
        if (eated)
        {
            return;
        }
        eated = true;
        Map2P2Function.instance.addStar();
        Destroy(gameObject);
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
