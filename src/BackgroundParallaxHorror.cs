/*
 * Applies the per-frame parallax to the horror scenery, rebuilding every position from the values
 * captured in Start. The two front side layers pan and spread apart with zoom. The middle layer
 * only pans, at half their weight. The back layer moves vertically by the zoom ratio.
 */
using UnityEngine;

public class BackgroundParallaxHorror : MonoBehaviour {
	
	public Transform back;
	public Transform midFore2;
	public Transform leftFore1;
	public Transform rightFore1;


	
	private Vector3 orginalPosBack;
	private Vector3 orginalPosMidFore2;
	private Vector3 orginalPosLeftFore1;
	private Vector3 orginalPosRightFore1;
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
	
	void Start ()
	{
		orginalPosBack = back.position;
		orginalPosMidFore2 = midFore2.position;
		orginalPosLeftFore1 = leftFore1.position;
		orginalPosRightFore1 = rightFore1.position;
		originalCamSize = selectedCam.orthographicSize;
		
	}
	
	void Update ()
	{
		float parallaxAtX = -cam.position.x;
		float parallaxValue = parallaxAtX * parallaxScale;
		
		float camScale = 1/(selectedCam.orthographicSize/originalCamSize);
		
		//x
		setParallaxAtX(leftFore1, orginalPosLeftFore1, camScale, parallaxValue, 2.0f);
		setParallaxAtX(rightFore1, orginalPosRightFore1, camScale, parallaxValue, 2.0f);
		setParallaxAtX(midFore2, orginalPosMidFore2, camScale, parallaxValue, 1.0f);

		//y
		setParallaxAtY(back, orginalPosBack, -camScale);
	}
	
	private void setParallaxAtX(Transform tt, Vector3 orginalPos, float camScale, float parallaxValue, float i)
	{
		int relativeCamScale;
		// The spread sign comes from which transform was passed in: -1 for the left front layer,
		// +1 for the right, and 0 for the middle one.
		if (tt == leftFore1) {
			relativeCamScale = -1;
		} else if (tt == rightFore1){
			relativeCamScale = 1;
		} else {
			relativeCamScale = 0;
		}


		parallaxValue += relativeCamScale * camScale;
		// With factor 0.1, weight 2, ratio 1.25 and pan 0, the left layer moves -0.25 and the
		// right +0.25; the middle layer gets only pan*0.1.
		float movingToX = orginalPos.x + parallaxValue * (i * parallaxReductionFactor);
		Vector3 toPos = new Vector3(movingToX, tt.position.y, tt.position.z);
		tt.position = toPos;
	}
	
	private void setParallaxAtY(Transform tt, Vector3 orginalPos, float camScale)
	{
		// Update passes the negated ratio, so the back layer sits one unit below its start at the
		// starting zoom and 1.25 below at a ratio of 1.25. Zooming out moves it back toward the
		// baseline.
		float movingToY = orginalPos.y + camScale;

		Vector3 toPos = new Vector3(tt.position.x,  movingToY, tt.position.z);
		tt.position = toPos;
	}
	
	
}
