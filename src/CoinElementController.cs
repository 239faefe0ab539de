/*
 * Coin component that adds nothing beyond running the base Start.
 */
using UnityEngine;

public class CoinElementController : CoinElementInterface
{ 
		
	void Start ()
	{
        base.Start();		
	}
}
