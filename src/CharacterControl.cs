/*
 * Sizes a child sprite to its parent's width and tints it in one of two colors, while hit tests
 * use the parent's 2D collider. init must run first, since it stores the parent transform that
 * isPointOverlap reads.
 */
using UnityEngine;

public class CharacterControl : MonoBehaviour 
{
	public Color colorTranslocate;
	public Color colorRotate;
	private Transform parentTransform;
	
	private bool inited;
	
	public CharacterControl() 
	{
	}
	
	public void init() 
	{
		this.inited = true;
		
		this.parentTransform = this.transform.parent;
		
		this.transform.localPosition = Vector3.zero;
		
		// Ratio of parent width to own width, e.g. parent 4 units and child 2 gives 2. It is then
		// multiplied by the parent's x scale for both axes.
		float scale = this.parentTransform.renderer.bounds.size.x / this.renderer.bounds.size.x;
		
		Vector3 scaleVector = new Vector3(scale * this.parentTransform.localScale.x, scale * this.parentTransform.localScale.x, 1);
		
		this.transform.localScale = scaleVector;
		this.renderer.material.color = this.colorTranslocate;
		this.renderer.enabled = true;
	}
	
	public bool isPointOverlap (Vector2 worldSpacePosition) 
	{
		return this.parentTransform.collider2D.OverlapPoint(worldSpacePosition);
	}
	
	public void show(bool show)
	{
		this.renderer.enabled = show;
	}
	
	public void setColorTranslocate()
	{
		this.renderer.material.color = this.colorTranslocate;
	}
	
	public void setColorRotate()
	{
		this.renderer.material.color = this.colorRotate;
	}
}
