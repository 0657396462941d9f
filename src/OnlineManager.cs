/*
 * Component exposing setOnline and setOffline, whose bodies do nothing.
 */
using UnityEngine;

public class OnlineManager : MonoBehaviour {

	public void setOnline()
	{

	}
	public void setOffline()
	{

	}
	
}
