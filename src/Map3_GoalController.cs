/*
 * Tracks whether tagged characters are at the goal, to drive an Animator bool, and counts the
 * tagged characters inside a child OwningArea for scoring. Collisions adjust huntedCount; trigger
 * stay and exit set inTrigger from the character's Satisfy status. updateAnimation sets the bool
 * only when the combined value changes. Map3_GameStateController reads getOwnedObjects when a
 * level ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class Map3_GoalController : MonoBehaviour
{
    public string[] hunterTags;
    public string animCondition;
    Animator anim;
    /// <summary>
    /// Goes up on each tagged collision enter and down on each tagged exit, so it equals the number
    /// of tagged bodies touching.
    /// </summary>
    int huntedCount = 0;
    bool inTrigger = false;
    bool isGoaled = false;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    protected void OnCollisionEnter2D(Collision2D collision)
    {


        if (UniversalFunc.isExist(collision.transform.tag, hunterTags))
        {
            huntedCount += 1;
        }
        updateAnimation();
    }

    protected void OnCollisionExit2D(Collision2D collision)
    {
        if (UniversalFunc.isExist(collision.transform.tag, hunterTags))
        {
            huntedCount -= 1;
        }

        updateAnimation();
    }

    protected void OnTriggerStay2D(Collider2D other)
    {
        _OnTriggerStay2D(other);
    }

    /// <summary>
    /// Exit reuses the stay handler, so inTrigger takes the leaving character's current status
    /// instead of simply being cleared.
    /// </summary>
    protected void OnTriggerExit2D(Collider2D other)
    {
        _OnTriggerStay2D(other);
    }

    /// <summary>
    /// inTrigger follows the last tagged collider seen. An untagged collider leaves it unchanged; a
    /// tagged one without CharacterInterface sets it false.
    /// </summary>
    void _OnTriggerStay2D(Collider2D other)
    {
        bool satisfy = false;
        if (!UniversalFunc.isExist(other.transform.tag, hunterTags))
        {
            return;
        }
        CharacterInterface ci = other.transform.GetComponent<CharacterInterface>();
        if (ci != null)
        {
            if (ci.collisionStatus == CharacterInterface.CharacterStatus.Satisfy)
            {
                satisfy = ci.collisionStatus == CharacterInterface.CharacterStatus.Satisfy;
            }
        }

        inTrigger = satisfy;
        updateAnimation();
    }

    /// <summary>
    /// Calls SetBool only on a change, flipping isGoaled to match inTrigger or any touching body.
    /// </summary>
    private void updateAnimation()
    {
        bool updatedValue = inTrigger || huntedCount > 0;
        if (isGoaled != updatedValue)
        {
            isGoaled = !isGoaled;
            anim.SetBool(animCondition, isGoaled);
        }
    }

    /// <summary>
    /// Scans every object with each tag and counts those whose collider bounds overlap the bounds
    /// of the OwningArea child. A tag listed twice in hunterTags counts its objects twice.
    /// </summary>
    public int getOwnedObjects()
    {
        Collider2D owningArea = transform.Find("OwningArea").GetComponent<Collider2D>();
        List<CharacterInterface> result = new List<CharacterInterface>();
        foreach (string tag in hunterTags)
        {
            GameObject[] objectWithTag = GameObject.FindGameObjectsWithTag(tag);
            foreach (GameObject go in objectWithTag)
            {
                CharacterInterface character = go.GetComponent<CharacterInterface>();
                if (character == null)
                {
                    continue;
                }
                if (isCollide(character.GetComponent<Collider2D>(), owningArea))
                {
                    result.Add(character);
                }
            }
        }
        return result.Count;
    }

    /// <summary>
    /// Tests axis-aligned overlap of the world bounds in x and y, where touching edges count as
    /// overlap. Example: x ranges 0–2 and 2–4, with overlapping y, give true.
    /// </summary>
    private bool isCollide(Collider2D collider1, Collider2D collider2)
    {
        Vector2 min1, min2, max1, max2;
        min1 = collider1.bounds.min;
        min2 = collider2.bounds.min;
        max1 = collider1.bounds.max;
        max2 = collider2.bounds.max;
        return max1.x >= min2.x && min1.x <= max2.x && max1.y >= min2.y && min1.y <= max2.y;
    }
}
