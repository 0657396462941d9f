/*
 * Spawns a new instance of the "GUI/Click Audio" prefab on each load call.
 */
using UnityEngine;

public class LoadAudio : Singleton<LoadAudio>
{
	protected LoadAudio () {}
	
	public void load()
	{
		GameObject loader = (GameObject) Resources.Load("GUI/Click Audio");
		Instantiate(loader);
	}
	
}
