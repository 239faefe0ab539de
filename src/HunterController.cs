using UnityEngine;

/// <summary>
/// Hides the base collision handlers so that Unity calls these methods, which forward to base.
/// </summary>
public class HunterController : CharacterInterface
{
    public string[] coinTags;
    // Use this for initialization
    new void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        base.OnCollisionEnter2D(collision);
    }
    void OnCollisionExit2D(Collision2D collision)
    {
        base.OnCollisionExit2D(collision);
    }
}
