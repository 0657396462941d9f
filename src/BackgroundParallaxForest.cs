/*
 * Start stores each layer's position and the camera's orthographic size. Every Update derives a
 * pan value (negated camera x times parallaxScale) and a zoom ratio (start size over current
 * size). It then rebuilds each layer's position from the stored baselines rather than adding to
 * the current one. The x helper writes only x and the y helper only y, so both can act on the same
 * tree in one frame.
 */
using UnityEngine;

/// <summary>
/// Forest layers shift with the camera pan, and the side trees and shrooms spread apart as the view
/// zooms in (each shroom as the tree on its side); the side trees also drop.
/// </summary>
public class BackgroundParallaxForest : MonoBehaviour {
	
	public Transform leftTree;
	public Transform rightTree;
	public Transform midTree;
	public Transform leftShroom;
	public Transform rightShroom;
	
	
	private Vector3 orginalPosLeftTree;
	private Vector3 orginalPosRightTree;
	private Vector3 orginalPosMidTree;
	private Vector3 orginalPosLeftShroom;
	private Vector3 orginalPosRightShroom;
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
		orginalPosLeftTree = leftTree.position;
		orginalPosRightTree = rightTree.position;
		orginalPosMidTree = midTree.position;
		orginalPosLeftShroom = leftShroom.position;
		orginalPosRightShroom = rightShroom.position;
		originalCamSize = selectedCam.orthographicSize;
		
	}
	
	void Update ()
	{
		float parallaxAtX = -cam.position.x;
		float parallaxValue = parallaxAtX * parallaxScale;
		
		float camScale = 1/(selectedCam.orthographicSize/originalCamSize);
		
		//x
		setParallaxAtX(leftTree, orginalPosLeftTree, camScale, parallaxValue, 5);
		setParallaxAtX(rightTree, orginalPosRightTree, camScale, parallaxValue, 3);
		setParallaxAtX(midTree, orginalPosMidTree, camScale, parallaxValue, 5);
		setParallaxAtX(leftShroom, orginalPosLeftShroom, camScale, parallaxValue, 5);
		setParallaxAtX(rightShroom, orginalPosRightShroom, camScale, parallaxValue, 3);
		
		//y
		setParallaxAtY(leftTree, orginalPosLeftTree, camScale, parallaxValue);
		setParallaxAtY(rightTree, orginalPosRightTree, camScale, parallaxValue); 
	}
	
	private void setParallaxAtX(Transform tt, Vector3 orginalPos, float camScale, float parallaxValue, float i)
	{
		int relativeCamScale;
		// The spread direction comes from which transform was passed in: -1 on the left, +1 on the
		// right, and 0 for the middle tree, which therefore only pans.
		if (tt == leftTree || tt == leftShroom) {
			relativeCamScale = -1;
		} else if (tt == rightTree || tt == rightShroom){
			relativeCamScale = 1;
		} else {
			relativeCamScale = 0;
		}




		parallaxValue += relativeCamScale * camScale;
		// With factor 0.1, pan 0 and ratio 1.25, the left tree (weight 5) moves -0.625 and the
		// right tree (weight 3) moves +0.375. With no +1 term, a factor of 0 keeps x fixed.
		float movingToX = orginalPos.x + parallaxValue * (i * parallaxReductionFactor);
		Vector3 toPos = new Vector3(movingToX, tt.position.y, tt.position.z);
		tt.position = toPos;
	}
	
	private void setParallaxAtY(Transform tt, Vector3 orginalPos, float camScale, float parallaxValue)
	{

		// A ratio of 1.25 gives 0.2, which is negated into a drop of 0.2; zooming out to 0.8 gives
		// -0.25, a rise of 0.25. For any positive ratio, 1 - 1/ratio stays below 1.
		camScale = (1 - 1/camScale);
		camScale = Mathf.Min(1, camScale);
		camScale = -camScale;
	
		
		float movingToY = orginalPos.y + camScale;
		Vector3 toPos = new Vector3(tt.position.x,  movingToY, tt.position.z);
		tt.position = toPos;
	}
	
	
}
