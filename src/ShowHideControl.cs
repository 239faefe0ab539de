/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class ShowHideControl : MonoBehaviour {


	void Start () {
		
	}

	void Update () {
		
	}
}
