using UnityEngine;

/// <summary>
/// The "tutorial controller" prefab: TutorialSceneController with its finger (a sprite it moves onto the
/// button to tap) and its speaker (TutorialSpeaker: the character, the bubble and the hidden text).
/// </summary>
public static partial class IslandScene
{
	static partial void TutorialPrefabs()
	{
		GameObject controller = Host.Prefab("tutorial controller");
		TutorialSceneController c = controller.AddComponent<TutorialSceneController>();
		c.fingerRef = Host.Prefab("finger");
		World.Box(c.fingerRef, "finger icon", 0.3f, -0.3f, 0.6f, 0.6f);
		c.speakerRef = Host.Prefab("TutorialSpeaker");
		TutorialSpeaker s = c.speakerRef.AddComponent<TutorialSpeaker>();
		s.speaker = World.Box(c.speakerRef, "speaker", 0, 0, 2f, 2f).GetComponent<SpriteRenderer>();
		s.dialogBubble = World.Box(s.speaker.gameObject, "bubble", -1f, 1f).transform;
		s.dialogBubble.localScale = new Vector3(-0.8f, 0.8f, 1f);
		s.dialogText = World.Text(s.dialogBubble.gameObject, "text");
		s.dialogText.gameObject.SetActive(false);
		Host.Register("tutorial controller", controller);
	}
}
