/*
 * Applies the per-frame parallax to two pairs of Iceland side layers, all rebuilt from the
 * positions captured in Start. Each pair pans with the camera and spreads apart as the
 * orthographic size shrinks, with the Fore1 pair weighted three times the Fore2 pair. Every layer
 * is also lowered as the view zooms in.
 */
using UnityEngine;

public class BackgroundParallaxIceland : MonoBehaviour {
	
	public Transform leftFore2;
	public Transform rightFore2;
	public Transform leftFore1;
	public Transform rightFore1;

	
	private Vector3 orginalPosLeftFore2;
	private Vector3 orginalPosRightFore2;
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
		orginalPosLeftFore2 = leftFore2.position;
		orginalPosRightFore2 = rightFore2.position;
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
		setParallaxAtX(leftFore1, orginalPosLeftFore1, camScale, parallaxValue, 3);
		setParallaxAtX(rightFore1, orginalPosRightFore1, camScale, parallaxValue, 3);
		setParallaxAtX(leftFore2, orginalPosLeftFore2, camScale, parallaxValue, 1);
		setParallaxAtX(rightFore2, orginalPosRightFore2, camScale, parallaxValue, 1);

		//y
		setParallaxAtY(leftFore1, orginalPosLeftFore1, camScale, 3);
		setParallaxAtY(rightFore1, orginalPosRightFore1, camScale, 3);
		setParallaxAtY(leftFore2, orginalPosLeftFore2, camScale, 1);
		setParallaxAtY(rightFore2, orginalPosRightFore2, camScale, 1);
	}
	
	private void setParallaxAtX(Transform tt, Vector3 orginalPos, float camScale, float parallaxValue, float i)
	{
		int relativeCamScale;
		// The left members of both pairs spread with -1 and the right members with +1.
		if (tt == leftFore2 || tt == leftFore1) {
			relativeCamScale = -1;
		} else if (tt == rightFore2  || tt == rightFore1){
			relativeCamScale = 1;
		} else {
			relativeCamScale = 0;
		}

		parallaxValue += relativeCamScale * camScale;
		// With factor 0.1, pan 0 and ratio 1.25, the Fore1 layers move ±0.375 and the Fore2 layers
		// ±0.125.
		float movingToX = orginalPos.x + parallaxValue * (i * parallaxReductionFactor);
		Vector3 toPos = new Vector3(movingToX, tt.position.y, tt.position.z);
		tt.position = toPos;
	}
	
	private void setParallaxAtY(Transform tt, Vector3 orginalPos, float camScale, float i)
	{
		// The vertical offset comes from the ratio alone, so all four layers move alike: 1.25
		// gives a drop of 0.2, and 0.8 a rise of 0.25.
		camScale = 1 - 1/camScale;
		camScale = Mathf.Min(1, camScale);
		camScale = -camScale;

		float movingToY = orginalPos.y + camScale;
		Vector3 toPos = new Vector3(tt.position.x,  movingToY, tt.position.z);
		tt.position = toPos;
	}
	
	
}
