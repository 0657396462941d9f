/*
 * Gives other code a public method that destroys this component's whole game object.
 */
using UnityEngine;

public class PublicSelfDestroy : MonoBehaviour {

	public PublicSelfDestroy()
	{
		
	}
	
	public void selfDestroy () 
	{
		Destroy(this.gameObject);
	}
}
