/*
 * Moves four scenery transforms each frame, always from the positions recorded in Start, so
 * offsets never build up between frames. The horizontal offset comes from the main camera's x pan
 * and the vertical one from its orthographic zoom. Update works out both values once and passes
 * them to two helpers, one per axis; each helper writes its own axis and keeps the other from the
 * transform's current position.
 */
using UnityEngine;

public class BackgroundParallax : MonoBehaviour {

	public Transform leftRock;
	public Transform rightRock;
	public Transform skullHill;
	public Transform bgBehind;

	private Vector3 orginalPosLeftRock;
	private Vector3 orginalPosRightRock;
	private Vector3 orginalPosSkullHill;
	private Vector3 orginalPosBgBehind;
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
		orginalPosLeftRock = leftRock.position;
		orginalPosRightRock = rightRock.position;
		orginalPosSkullHill = skullHill.position;
		orginalPosBgBehind = bgBehind.position;
		originalCamSize = selectedCam.orthographicSize;

	}
	
	void Update ()
	{
		
		float parallaxAtX = -cam.position.x;
		float parallaxValue = parallaxAtX * parallaxScale;
		
		// Zoom ratio is start size over current size. Sizes 5 and 4 give 1.25; the ratio is 1 at
		// the starting zoom and grows as the camera zooms in.
		float camScale = 1/(selectedCam.orthographicSize/originalCamSize);

		//x
		setParallaxAtX(leftRock, orginalPosLeftRock, camScale, parallaxValue, 1);
		setParallaxAtX(rightRock, orginalPosRightRock, camScale, parallaxValue, 1);
		setParallaxAtX(skullHill, orginalPosSkullHill, camScale, parallaxValue, 2);

		//y
		setParallaxAtY(skullHill, orginalPosSkullHill, camScale, parallaxValue);
		setParallaxAtY(bgBehind, orginalPosBgBehind, camScale, parallaxValue);
	}

	private void setParallaxAtX(Transform tt, Vector3 orginalPos, float camScale, float parallaxValue, int i)
	{
		camScale *= 0.7f; 
		float relativeCamScale = 0;
		if (tt == leftRock) {
			relativeCamScale = -1;
		} else if (tt == rightRock){
			relativeCamScale = 1;
		} else {
			relativeCamScale = 0;
		}


		// Pushes the rocks apart. A ratio of 1.25 times 0.7 gives 0.875, which is subtracted for
		// the left rock and added for the right; the skull hill gets no spread.
		parallaxValue += relativeCamScale * camScale;


		// Weight i scales the pan by i*parallaxReductionFactor + 1, so the skull hill (weight 2)
		// moves more than the rocks (weight 1), and a factor of 0 still leaves the plain pan.
		float movingToX = orginalPos.x + parallaxValue  * (i * parallaxReductionFactor + 1);


		Vector3 toPos = new Vector3(movingToX, tt.position.y, tt.position.z);

		tt.position = toPos;
	}

	private void setParallaxAtY(Transform tt, Vector3 orginalPos, float camScale, float parallaxValue)
	{
		// A ratio of 1.25 gives 1 - 0.8 = 0.2, then 0.08 after scaling. The far layer gets -0.4
		// and drops; the skull hill rises, but by at most 0.3.
		camScale = 1 - 1/camScale;
		camScale *= 0.4f;

		if (tt == bgBehind) {
			camScale = -camScale * 5;
		} else {
			camScale = Mathf.Min (0.3f, camScale);
		}

		float movingToY = orginalPos.y + camScale;
		Vector3 toPos = new Vector3(tt.position.x,  movingToY, tt.position.z);
		tt.position = toPos;
	}

	
}
