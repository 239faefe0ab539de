/*
 * Component whose Start method has an empty body.
 */
using UnityEngine;

public class Map2_BoomController : MonoBehaviour
{
    
	void Start () {
		
	}

}
