using UnityEngine;

/// <summary>
/// Holds no behaviour at present.
/// </summary>
public class CoinCollectSimulation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
