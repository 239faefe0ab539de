using UnityEngine;

/// <summary>
/// Says whether its object is in play. Controllers that find one ignore input while running is
/// false; SpawnerPane clears it while an item waits in the pane and sets it once dropped.
/// </summary>
public class ActionTransform : MonoBehaviour {

    public bool running = true;
}
