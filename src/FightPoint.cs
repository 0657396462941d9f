/*
 * Tracks one fight point's state on the map, shows the sprite for that state and toggles a child
 * name label that appears only while the point is held by another user. Awake must run before
 * setState or showName, since it caches the renderer and the two name children that those methods
 * use.
 */
using UnityEngine;

public class FightPoint : MonoBehaviour 
{
	public const int INACTIVE = 0;
	public const int ACTIVE = 1;
	public const int ACTIVE_TAKEN = 2;
	public const int ACTIVE_TAKEN_BY_OTHER = 3;
	// The same four states under the names IslandState uses.
	public const int STATE_LOCKED = INACTIVE;
	public const int STATE_ACTIVATED = ACTIVE;
	public const int STATE_DONE = ACTIVE_TAKEN;
	public const int STATE_CONTINUOUS_FIGHT = ACTIVE_TAKEN_BY_OTHER;


	public Sprite sInactive;
	public Sprite sActive;
	public Sprite sActiveTaken;
	public Sprite sActiveTakenByOther;
	
	private GameObject PvpNamePos;
	private GameObject PvpName;
	private string mUserName;
	private SpriteRenderer spriteRenderer;
	/// <summary>
	/// Holds one of the four state constants; Awake resets it to INACTIVE, and setState is the path
	/// that also swaps the sprite and the label.
	/// </summary>
	public int state;
	public int tag;
	public int winNumber;
	public FightPointState objectTag;

	public string userName {
		get {
			return mUserName;
		}
		set {
			mUserName = value;
			// trim this name
			if( mUserName.Length > MAX_USER_NAME_LENGTH )
			{
				// A 13-character name keeps its first 10 characters plus "...", giving 13 again;
				// names of 10 or fewer stay as they are.
				mUserName = mUserName.Substring(0, MAX_USER_NAME_LENGTH) + "...";
			}
		}
	}

	public const int MAX_USER_NAME_LENGTH = 10;
	
	void Awake () 
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		state = INACTIVE;

		PvpName = transform.Find("PvPName").gameObject;
		PvpNamePos = transform.Find("PvPNamePos").gameObject;
	}
	
	public void setState(int state)
	{
		this.state = state;
		
		// A value outside the four constants is still stored but leaves the current sprite in
		// place and hides the name.
		switch (state)
		{
			case INACTIVE: 	spriteRenderer.sprite = sInactive; break;
			case ACTIVE: 	spriteRenderer.sprite = sActive; break;
			case ACTIVE_TAKEN: 	spriteRenderer.sprite = sActiveTaken; break;
			case ACTIVE_TAKEN_BY_OTHER: 	spriteRenderer.sprite = sActiveTakenByOther; break;
		}
		
		if (state == ACTIVE_TAKEN_BY_OTHER)
			showName(true);
		else
			showName(false);
	}
	
	private void showName(bool show)
	{
		if (PvpNamePos == null || PvpName == null)
		{
			return;
		}
		PvpNamePos.SetActive(show);
		PvpName.SetActive(show);
		// The label takes the trimmed userName; with no name set, it keeps whatever text it
		// already had.
		if (show && mUserName != null)
		{
			PvpName.guiText.text = mUserName;
		}
	}

	/// <summary>
	/// Unlike setState this never touches the sprite, and show=true does nothing unless the point
	/// is taken by another user.
	/// </summary>
	public void showNameAccordingly(bool show)
	{
		if (PvpNamePos == null || PvpName == null)
		{
			return;
		}
		if (show)
		{
			// only show when the building is taken by other user
			if (state == FightPoint.ACTIVE_TAKEN_BY_OTHER)
			{
				PvpNamePos.SetActive(true);
				PvpName.SetActive(true);
				
				// Writes the label only when its text differs from the stored name.
				if (!mUserName.Equals(PvpName.guiText.text)) {
					PvpName.guiText.text = mUserName;
				}
			}
			
		}
		else
		{
			PvpNamePos.SetActive(false);
			PvpName.SetActive(false);
		}
	}
}
