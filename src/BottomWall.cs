/*
 * On collision, moves the colliding object to the scene object named "backing point".
 */
using UnityEngine;

public class BottomWall : MonoBehaviour 
{
	public BottomWall() 
	{
		
	}
	
	void OnCollisionEnter2D(Collision2D coll) {
		Collider2D ball = coll.collider;
		
		Vector3 backingPoint = GameObject.Find("backing point").transform.position;
		ball.transform.position = backingPoint;
	}
}
