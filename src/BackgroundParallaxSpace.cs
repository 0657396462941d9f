/*
 * Moves six background layers as the main camera pans and zooms, giving a parallax effect. Awake
 * caches the main camera, and Start records each layer's starting position and the camera's
 * orthographic size. Each frame, Update recomputes every position from those saved values instead
 * of adding to the current ones, so Start must run before the first Update.
 */
using UnityEngine;



public class BackgroundParallaxSpace : MonoBehaviour
{
	public Transform leftFore2;
	public Transform rightFore2;
	public Transform leftFore1;
	public Transform rightFore1;
	public Transform midFore1;
	public Transform land;


	
	private Vector3 orginalPosLeftFore2;
	private Vector3 orginalPosRightFore2;
	private Vector3 orginalPosLeftFore1;
	private Vector3 orginalPosRightFore1; 
	private Vector3 orginalPosMidFore1; 
	private Vector3 orginalPosLand; 
	private float originalCamSize;
	
	public float parallaxScale;
	public float parallaxReductionFactor;
	public float smoothing;
	
	private Transform cam;
	private Vector3 camOriginalPos;
	private Camera selectedCam;
	
	void Awake ()
	{
		cam = Camera.main.transform;
		camOriginalPos = cam.position;
		selectedCam = Camera.main;
	}
	
	void Start()
	{
		orginalPosLeftFore2 = leftFore2.position;
		orginalPosRightFore2 = rightFore2.position;
		orginalPosLeftFore1 = leftFore1.position;
		orginalPosRightFore1 = rightFore1.position;
		orginalPosMidFore1 = midFore1.position;
		orginalPosLand = land.position;
		originalCamSize = selectedCam.orthographicSize;
	}
	
	//every rendered frame
	void Update ()
	{
		
		float parallaxX = -cam.position.x;
		float parallaxValue = parallaxX * parallaxScale;

		//update the parallax position of each images
		float camScale = 1.0f / (selectedCam.orthographicSize/originalCamSize);
		setParallaxAtX (leftFore1, orginalPosLeftFore1, camScale, parallaxValue, 1);
		setParallaxAtX (rightFore1, orginalPosRightFore1, camScale, parallaxValue, 1);
		setParallaxAtX (midFore1, orginalPosMidFore1, camScale, parallaxValue, 2);
		
		setParallaxAtX (leftFore2, orginalPosLeftFore2, camScale, parallaxValue, 0.5f);
		setParallaxAtX (rightFore2, orginalPosRightFore2, camScale, parallaxValue, 0.5f);
		

		setParallaxAtY (land, orginalPosLand, camScale, 2);
		setParallaxAtY (leftFore1, orginalPosLeftFore1, camScale, 2);
		setParallaxAtY (rightFore1, orginalPosRightFore1, camScale, 2);
		setParallaxAtY (midFore1, orginalPosMidFore1, camScale, 2);
		
		setParallaxAtY (leftFore2, orginalPosLeftFore2, -camScale, 1);
		setParallaxAtY (rightFore2, orginalPosRightFore2, -camScale, 1);
	}
	
	private void setParallaxAtX(Transform tt, Vector3 orginalPos, float camScale, float parallaxValue, float i)
	{
		float extraX;
		if (tt == leftFore2 || tt == leftFore1 || tt == midFore1) { //these object will increase the paralax value;
			extraX = -1;
		} else if (tt == rightFore2 || tt == rightFore1) { //these object will decrease the paralax value;
			extraX = 1;
		} else { // the rest should bennothing happen
			extraX = 0;
		}
		// Left and middle layers subtract camScale and right layers add it, so with a positive
		// parallaxReductionFactor zooming in pushes the two sides further apart.
		parallaxValue += extraX * camScale;

		// Example: camera at x=2, parallaxScale 1, camScale 1, factor 0.1 and i 1 on a left layer
		// give parallaxValue -2 - 1 = -3, so newX is the start x minus 0.3.
		float newX = orginalPos.x + parallaxValue * (i* parallaxReductionFactor);
		
		Vector3 newVec = new Vector3(newX, tt.position.y, tt.position.z);
		tt.position = newVec;
	}
	
	private void setParallaxAtY(Transform tt, Vector3 orginalPos, float camScale, float i){
		// Becomes 1 - current/original size, so at the original zoom the layer stays at its start
		// y and at twice the size it drops by 1; fore2 layers pass -camScale, which gives 1 +
		// current/original, so they start two units higher.
		camScale = 1.0f - (1.0f / camScale);
		float newY = orginalPos.y + camScale;

		Vector3 newVec = new Vector3(tt.position.x, newY, tt.position.z);
		tt.position = newVec;
	}
}
