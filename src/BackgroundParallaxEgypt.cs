/*
 * Applies the same per-frame parallax to the Egypt scenery. Start records the layer baselines and
 * the original orthographic size. Update then rebuilds five horizontal offsets and three vertical
 * ones from the camera's x pan and zoom ratio. Here the horizontal spread direction comes from the
 * sign of the ratio that Update passes in, and the vertical direction comes from a flag.
 */
using UnityEngine;

public class BackgroundParallaxEgypt : MonoBehaviour {
	
	public Transform leftTorch;
	public Transform rightTorch;
	public Transform sphinx;
	public Transform leftPyramid;
	public Transform rightPyramid;
	public Transform frontSand;
	public Transform backSand;
	
	
	private Vector3 orginalPosLeftTorch;
	private Vector3 orginalPosRightTorch;
	private Vector3 orginalPosSphinx;
	private Vector3 orginalPosLeftPyramid;
	private Vector3 orginalPosRightPyramid;
	private Vector3 orginalPosFrontSand;
	private Vector3 orginalPosBackSand;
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
		orginalPosLeftTorch = leftTorch.position;
		orginalPosRightTorch = rightTorch.position;
		orginalPosSphinx = sphinx.position;
		orginalPosLeftPyramid = leftPyramid.position;
		orginalPosRightPyramid = rightPyramid.position;
		orginalPosFrontSand = frontSand.position;
		orginalPosBackSand = backSand.position;
		originalCamSize = selectedCam.orthographicSize;
		
	}
	
	void Update ()
	{
		float parallaxAtX = -cam.position.x;
		float parallaxValue = parallaxAtX * parallaxScale;
		
		float camScale = 1/(selectedCam.orthographicSize/originalCamSize);
		
		//x
		setParallaxAtX(leftTorch, orginalPosLeftTorch, camScale, parallaxValue, 2.2f);
		setParallaxAtX(sphinx, orginalPosSphinx, camScale, parallaxValue, 1.9f);
		setParallaxAtX(rightTorch, orginalPosRightTorch, camScale, parallaxValue, 1.6f);
		// The pyramids receive the negated ratio, so zooming in moves them left while the torches
		// and sphinx move right.
		setParallaxAtX(leftPyramid, orginalPosLeftPyramid, -camScale, parallaxValue, 0.5f);
		setParallaxAtX(rightPyramid, orginalPosRightPyramid, -camScale, parallaxValue, 1.3f);
		
		//y
		setParallaxAtY(backSand, orginalPosBackSand, camScale * 2, false);
		setParallaxAtY(rightPyramid, orginalPosRightPyramid, camScale * 2, true); 
		setParallaxAtY(leftPyramid, orginalPosLeftPyramid, camScale, true); 
	}

	private void setParallaxAtX(Transform tt, Vector3 orginalPos, float camScale, float parallaxValue, float i)
	{
		parallaxValue += camScale;
		// There is no +1 term: pan plus ratio is scaled by i*parallaxReductionFactor alone, so a
		// factor of 0 freezes x. For example, factor 0.5, torch weight 2.2, pan 0 and ratio 1 give
		// +1.1.
		float movingToX = orginalPos.x + parallaxValue * (i * parallaxReductionFactor);
		Vector3 toPos = new Vector3(movingToX, tt.position.y, tt.position.z);
		tt.position = toPos;
	}
	
	private void setParallaxAtY(Transform tt, Vector3 orginalPos, float camScale, bool positiveCam)
	{
		// The back sand's doubled input of 2.5 gives 1 - 0.4 = 0.6, which is negated to -0.6
		// because positiveCam is false. The right pyramid gets the same input and rises 0.6; the
		// left pyramid gets 1.25 and rises 0.2.
		camScale = (1 - 1/camScale);
		if (!positiveCam) {
			camScale = -camScale;
		}
	
		
		float movingToY = orginalPos.y + camScale;
		Vector3 toPos = new Vector3(tt.position.x,  movingToY, tt.position.z);
		tt.position = toPos;
	}
	
	
}
