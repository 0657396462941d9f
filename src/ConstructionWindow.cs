using UnityEngine;

public class ConstructionWindow : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Only the first touch is read; frames without touches are skipped.
		if (Input.touches.Length > 0) { 
			Touch t = Input.touches[0];


		}
	}
}
