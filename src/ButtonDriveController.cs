/*
 * Turns two hold buttons into a force for a ControllableEngine. Holding right sends +force,
 * holding left sends -force, holding both sends the direction pressed most recently, and holding
 * neither sends 0. The value is sent every frame, so the engine always holds the latest input.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonDriveController : DriveController
{
    public float force;
    private ControllableEngine engine;
    private bool isRight;
    private bool isLeft;
    private bool RightPrefer = true;
	// Use this for initialization
	void Start () {
        // Fallback lookup; an engine that calls setEngine replaces it and makes the button
        // children visible.
        engine = FindObjectOfType<ControllableEngine>();
    }
	
	// Update is called once per frame
	void Update () {
        if (engine == null)
        {
            return;
        }
        if (isRight && isLeft)
        {
            // Example: right held, then left pressed too, so RightPrefer is false and -force is
            // sent until left is released.
            if (RightPrefer)
            {
                engine.setForce(force);
            }
            else
            {
                engine.setForce(-force);
            }
        }
        else if (isRight)
        {
            engine.setForce(force);
        }
        else if (isLeft)
        {
            engine.setForce(-force);
        }
        else
        {
            engine.setForce(0);
        }
    }
    // right
    public void OnRightDown(BaseEventData eventData)
    {
        // Each press records its own side as the most recent one, which settles ties when both
        // buttons are held.
        RightPrefer = true;
        isRight = true;
    }
    public void OnRightUp(BaseEventData eventData)
    {
        isRight = false;
    }
    // left
    public void OnLeftDown(BaseEventData eventData)
    {
        RightPrefer = false;
        isLeft = true;
    }
    public void OnLeftUp(BaseEventData eventData)
    {
        isLeft = false;
    }

    public override void setEngine(ControllableEngine engine)
    {
        this.engine = engine;
        activeContent();
    }

    private void activeContent()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            // Every child of this object is turned on, with no check of its current state.
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }
}
