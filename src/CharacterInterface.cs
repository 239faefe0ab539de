/*
 * Tracks whether a character has reached a goal or hit something fatal, from the tags of what it
 * touches. Start registers it with any GameStateController or Map3_GameStateController found under
 * the object returned by UniGOFunc.getParent for Canvas. It registers as satisfiable when it has
 * goal tags and as failable when it has break tags. A goal-tag contact gives Satisfy, losing it
 * gives Normal, and a break-tag contact gives Failed, which no handler here ever clears. Triggers
 * count either on plain enter and exit, or only when one collider's bounds, widened by broaden,
 * hold the other's.
 */
using UnityEngine;

public class CharacterInterface : MonoBehaviour
{
    public enum CharacterStatus
    {
        Normal,
        Satisfy,
        Failed
    }
    /// <summary>
    /// Margin added on every side of the outer box before testing containment, so a small overlap
    /// past the edge still counts as inside.
    /// </summary>
    public float broaden;
    public string[] goalTags;
    public string[] breakTags;
    public bool idleCondition;
    /// <summary>
    /// true - trigger need full inside
    /// false - trigger collider only
    /// </summary>
    public bool triggerInside = true;
    /// <summary>
    /// Not serialized, so each run starts at the enum default, Normal.
    /// </summary>
    [System.NonSerialized]
    public CharacterStatus collisionStatus;
    private Rigidbody2D rigidBody2D;
    /// <summary>
    /// Remembered between isIdle calls, so speeds between the two thresholds keep the last answer.
    /// </summary>
    private bool isIdling = true;

    protected void Start()
    {
        rigidBody2D = GetComponent<Rigidbody2D>();
        GameStateController levelStateController = UniGOFunc.getParent(transform, typeof(Canvas)).GetComponentInChildren<GameStateController>();
        if (levelStateController != null)
        {
            if (goalTags != null && goalTags.Length != 0)
            {
                // Registered only when the tag lists are non-empty, so a character with no tags
                // never counts as a goal or as failable.
                levelStateController.addAsSatisfyCharacter(this);
            }
            if (breakTags != null && breakTags.Length != 0)
            {
                levelStateController.addAsFailableCharacter(this);
            }
        }

        Map3_GameStateController map3_GameState = UniGOFunc.getParent(transform, typeof(Canvas)).GetComponentInChildren<Map3_GameStateController>();
        if (map3_GameState)
        {
            if (goalTags != null && goalTags.Length != 0)
            {
                map3_GameState.addAsSatisfyCharacter(this);
            }
            if (breakTags != null && breakTags.Length != 0)
            {
                map3_GameState.addAsFailableCharacter(this);
            }
        }
    }

    public bool isIdle()
    {
        if(rigidBody2D == null)
        {
            // A character with no Rigidbody2D always counts as idle.
            return true;
        }
        // Hysteresis: below 1 it becomes idle, above 10 it becomes moving, and a speed of 5 keeps
        // whatever it was before.
        if(rigidBody2D.velocity.magnitude < 1)
        {
            isIdling = true;
        }
        else if(rigidBody2D.velocity.magnitude > 10)
        {
            isIdling = false;
        }
        return isIdling;
    }

    /// <summary>
    /// can't used with character that has happend OnTriggerEnter and Exit
    /// </summary>
    /// <param name="collision"></param>
    protected void OnCollisionEnter2D(Collision2D collision)
    {
        // Failed is final; every status handler returns early once it is set.
        if(collisionStatus == CharacterStatus.Failed)
        {
            return;
        }
        if (UniversalFunc.isExist(collision.transform.tag, goalTags))
        {
            collisionStatus = CharacterStatus.Satisfy;
        }
        // Break tags are checked after goal tags, so a tag that is in both lists ends as Failed.
        if (UniversalFunc.isExist(collision.transform.tag, breakTags))
        {
            collisionStatus = CharacterStatus.Failed;
        }
    }
    /// <summary>
    /// can't used with character that has happend OnTriggerEnter and Exit
    /// </summary>
    /// <param name="collision"></param>
    protected void OnCollisionExit2D(Collision2D collision)
    {
        if (collisionStatus == CharacterStatus.Failed)
        {
            return;
        }
        if (UniversalFunc.isExist(collision.transform.tag, goalTags))
        {
            // Leaving any goal-tag collider resets to Normal.
            collisionStatus = CharacterStatus.Normal;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // In contained mode entering does nothing; status comes from the stay and exit checks
        // instead.
        if(!triggerInside)
        {
            if (collisionStatus == CharacterStatus.Failed)
            {
                return;
            }
            if (UniversalFunc.isExist(collision.transform.tag, goalTags))
            {
                collisionStatus = CharacterStatus.Satisfy;
            }
            if (UniversalFunc.isExist(collision.transform.tag, breakTags))
            {
                collisionStatus = CharacterStatus.Failed;
            }
        }
    }

    protected void OnTriggerStay2D(Collider2D other)
    {
        if (triggerInside)
        {
            _OnTriggerStay2D(other);
        }
    }

    protected void OnTriggerExit2D(Collider2D other)
    {
        if (triggerInside)
        {
            // On exit the containment check is run once more on the leaving collider, since stay
            // events end here.
            _OnTriggerStay2D(other);
        }
        else
        {
            if (collisionStatus == CharacterStatus.Failed)
            {
                return;
            }
            if (UniversalFunc.isExist(other.transform.tag, goalTags))
            {
                collisionStatus = CharacterStatus.Normal;
            }
        }
    }

    protected void _OnTriggerStay2D(Collider2D other)
    {
        if (collisionStatus == CharacterStatus.Failed)
        {
            return;
        }
        if (UniversalFunc.isExist(other.transform.tag, goalTags))
        {
            if (isInside(other.transform))
            {
                collisionStatus = CharacterStatus.Satisfy;
            }
            else
            {
                collisionStatus = CharacterStatus.Normal;
            }
        }
        else if (UniversalFunc.isExist(other.transform.tag, breakTags) && isInside(other.transform))
        {
            collisionStatus = CharacterStatus.Failed;
        }
    }

    protected bool isInside(Transform otherTransform)
    {
        Line thisBound = collidersBound(transform);
        Line otherBound = collidersBound(otherTransform);
        // Either box may hold the other, so a small character inside a large zone and a large
        // character over a small one both count.
        return isInside(thisBound, otherBound) || isInside(otherBound, thisBound);
    }

    private Line collidersBound(Transform transform)
    {
        // Builds one box covering all Collider2D components on the transform, starting from the
        // first one's bounds.
        Vector2 newMin = new Vector2(0, 0);
        Vector2 newMax = new Vector2(0, 0);
        Collider2D[] colliders2D = transform.GetComponents<Collider2D>();
        bool isFirst = true;
        foreach (Collider2D collider2D in colliders2D)
        {
            if (isFirst)
            {
                newMin = collider2D.bounds.min;
                newMax = collider2D.bounds.max;
                isFirst = false;
            }
            else
            {
                newMin.x = Mathf.Min(newMin.x, collider2D.bounds.min.x);
                newMin.y = Mathf.Min(newMin.y, collider2D.bounds.min.y);
                newMax.x = Mathf.Max(newMax.x, collider2D.bounds.max.x);
                newMax.y = Mathf.Max(newMax.y, collider2D.bounds.max.y);
            }
        }
        if (isFirst)
        {
            // Returns null when the transform has no Collider2D.
            return null;
        }
        return new Line(newMin, newMax);
    }

    private bool isInside(Line minBound, Line maxBound)
    {
        // Widens a copy, so the Line passed in stays as it was for the reverse check.
        maxBound = maxBound.cpy();
        maxBound.p1.x -= broaden;
        maxBound.p1.y -= broaden;
        maxBound.p2.x += broaden;
        maxBound.p2.y += broaden;
        // Lower edges may touch, but upper edges must be strictly inside. Example: inner
        // (1,1)-(3,3) and outer (0,0)-(3,3) with broaden 0 fail on x 3 < 3, while broaden 0.5
        // widens the outer box to (-0.5,-0.5)-(3.5,3.5) and they pass.
        return minBound.p1.x >= maxBound.p1.x && minBound.p1.y >= maxBound.p1.y && minBound.p2.x < maxBound.p2.x && minBound.p2.y < maxBound.p2.y;
    }
}
