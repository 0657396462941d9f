/*
 * Spawns an active copy of objRecreate every speed-th frame, so at speed 5 it spawns on frames 5,
 * 10, 15 and so on.
 */
using UnityEngine;

public class FastRecreate : MonoBehaviour {

	public GameObject objRecreate;
	public int speed = 5;
	private int count;

	void Awake(){
		count = 0;
	}
	
	void Update () {
		this.count ++;

		if(this.count % speed == 0){
			GameObject obj = Instantiate(objRecreate) as GameObject;
			obj.SetActive(true);
		}


	}
}
