/*
 * Drives an Animator bool that is on while the goal is reached. The goal counts as reached while
 * any hunter-tagged body touches it, or while a hunter whose CharacterInterface status is Satisfy
 * stays in its trigger. Collisions keep a running count and trigger events set a flag.
 * updateAnimation joins the two and writes to the animator only when the result changes.
 */
using UnityEngine;

public class GoalController : MonoBehaviour
{
    public string animCondition;
    public string[] hunterTags;
    private Animator anim;
    /// <summary>
    /// Enter adds one and exit subtracts one for each hunter contact, so several hunters touching
    /// at once keep the goal on until the last one leaves.
    /// </summary>
    private int huntedCount = 0;
    private bool inTrigger;
    private bool isGoaled = false;
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    protected void OnCollisionEnter2D(Collision2D collision)
    {
        if (UniversalFunc.isExist(collision.transform.tag, hunterTags))
        {
            huntedCount++;
        }
        updateAnimation();
    }
    protected void OnCollisionExit2D(Collision2D collision)
    {
        if (UniversalFunc.isExist(collision.transform.tag, hunterTags))
        {
            huntedCount--;
        }
        updateAnimation();
    }

    protected void OnTriggerStay2D(Collider2D other)
    {
        _OnTriggerStay2D(other);
    }

    protected void OnTriggerExit2D(Collider2D other)
    {
        // A hunter leaving the trigger is no longer in it, whatever its own status still says.
        if (UniversalFunc.isExist(other.transform.tag, hunterTags))
        {
            inTrigger = false;
            updateAnimation();
        }
    }

    private void _OnTriggerStay2D(Collider2D other)
    {
        bool newInTrigger = false;
        if (!UniversalFunc.isExist(other.transform.tag, hunterTags))
        {
            return;
        }
        CharacterInterface otherCharacter = other.transform.GetComponent<CharacterInterface>();
        if (otherCharacter != null && otherCharacter.collisionStatus == CharacterInterface.CharacterStatus.Satisfy)
        {
            // A hunter in the trigger counts only while its status is Satisfy; any other status,
            // or no CharacterInterface, clears the flag on the next stay event.
            newInTrigger = (otherCharacter.collisionStatus == CharacterInterface.CharacterStatus.Satisfy);
        }
        inTrigger = newInTrigger;
        updateAnimation();
    }

    private void updateAnimation()
    {
        // Example: one hunter colliding gives a count of 1 and true. When it leaves, the count is
        // 0, and with no satisfied hunter in the trigger the bool is set to false.
        bool newGoaled = inTrigger || huntedCount > 0;
        if (isGoaled != newGoaled)
        {
            isGoaled = !isGoaled;
            anim.SetBool(animCondition, isGoaled);
        }
    }
}
