/*
 * A boss fight point with three sprite states and no name label; its own fields and setState sit
 * beside the inherited ones, and calls through a FightPointBoss reference use these.
 */
using UnityEngine;

public class FightPointBoss : FightPoint 
{
	public const int INACTIVE = 0;
	public const int ACTIVE = 1;
	public const int ACTIVE_TAKEN = 2;

	public Sprite sInactive;
	public Sprite sActive;
	public Sprite sActiveTaken;
	
	private SpriteRenderer spriteRenderer;
	
	void Awake () 
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	public void setState(int state)
	{
		this.state = state;
		
		// An ACTIVE_TAKEN_BY_OTHER value is stored but changes no sprite.
		switch (state)
		{
			case INACTIVE: 	spriteRenderer.sprite = sInactive; break;
			case ACTIVE: 	spriteRenderer.sprite = sActive; break;
			case ACTIVE_TAKEN: 	spriteRenderer.sprite = sActiveTaken; break;
		}
	}
}
