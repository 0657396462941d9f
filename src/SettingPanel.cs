using UnityEngine;

/// <summary>
/// The island's settings panel, opened by IslandGM's setting button. It holds no setting: its X button
/// or a tap outside it closes it and gives the map its input back.
/// </summary>
public class SettingPanel : MonoBehaviour, BasicButton.OnTouchListener
{
	public BasicButton btnX;

	void Start ()
	{
		btnX.listener=this;
		GetComponent<ClickDialogOutside>().clickDialogOutsideDelegate=quitPanel;
	}

	public void onTouchUp (GameObject button, int buttonId)
	{
		quitPanel();
		Singleton<LoadAudio>.Instance.load();
	}

	public void onTouchDown (GameObject button, int buttonId)
	{}

	void quitPanel ()
	{
		IslandGM islandGM=FindObjectOfType (typeof(IslandGM)) as IslandGM;
		islandGM.hasDialog=false;
		Destroy(gameObject);
	}
}
