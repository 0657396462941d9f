using UnityEngine;

/// <summary>
/// Carries the island map's state across scene loads: the map page, a call to run once when the
/// island scene starts, and whether the choose-construction panel is to be reopened (with its
/// selection and buttons) on coming back from ConstructionGUI.
/// </summary>
public class MapGetInitState : MonoBehaviour {

	public delegate void IslandSceneStartDelegate();

	/// <summary>
	/// Index into MapsDb.MapOrder of the island shown when the island scene starts.
	/// </summary>
	[HideInInspector]
	public int mapPage;

	/// <summary>
	/// Run once by IslandGM.Start, which then clears it.
	/// </summary>
	[HideInInspector]
	public IslandSceneStartDelegate islandSceneStartDelegate;

	[HideInInspector]
	public bool showChooseConstructionPanel;

	/// <summary>
	/// -1 means no construction is to be reselected when the panel starts.
	/// </summary>
	[HideInInspector]
	public int chooseConstructionPanelSelectedIndex = -1;

	[HideInInspector]
	public bool chooseConsPanelShowTickButton;
	[HideInInspector]
	public bool chooseConsPanelShowDefenseButton;

	/// <summary>
	/// The first instance survives scene loads; any later copy finds more than one and destroys
	/// itself.
	/// </summary>
	void Awake() {
		DontDestroyOnLoad(this);
		if (FindObjectsOfType(GetType()).Length > 1)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Asks for the choose-construction panel on the next island scene start, with the tick and
	/// defence buttons as they are now.
	/// </summary>
	public void showChooseConsPanel(bool showTickButton, bool showDefenseButton) {
		showChooseConstructionPanel = true;
		chooseConsPanelShowTickButton = showTickButton;
		chooseConsPanelShowDefenseButton = showDefenseButton;
	}
}
