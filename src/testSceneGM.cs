/*
 * Test scene setup: finds two named characters, zeroes their rotation, tags them p1 and p2, starts
 * their AI, then logs the current time and its parsed round-trip.
 */
using UnityEngine;
using System;

public class testSceneGM : MonoBehaviour
{

	void Start ()
	{
		CharacterBasic p1 = GameObject.Find ("tester1").GetComponent<CharacterBasic> ();
		p1.transform.rotation = Quaternion.Euler(0,0,0);
		p1.setTag("p1");
		p1.startAIAction();
		
		CharacterBasic p2 = GameObject.Find ("tester2").GetComponent<CharacterBasic> ();
		p2.transform.rotation = Quaternion.Euler(0,0,0);
		p2.setTag("p2");
		p2.startAIAction();


		string time = DateTime.Now.ToString();
		Debug.Log("tt: " + time);
		DateTime convertedDate = Convert.ToDateTime(time);
		Debug.Log("tt2: " + convertedDate.ToString());


	}
	
}
