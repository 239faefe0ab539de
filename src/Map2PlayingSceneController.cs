/*
 * Scene component whose Start and Update have no body.
 */
using UnityEngine;

public class Map2PlayingSceneController : MonoBehaviour
{

    void Start () {
		
	}
	
	void Update () {
		
	}
}
