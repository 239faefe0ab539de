/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class Rubber_BallController : MonoBehaviour {

    void Start () {
		
	}

	void Update () {
		
	}
}
