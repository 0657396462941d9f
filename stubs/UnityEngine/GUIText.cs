// Stand-in for UnityEngine.GUIText (Unity 4): a text shown on screen at its transform's viewport position.
// The text is kept for the host to read; nothing is drawn.
namespace UnityEngine
{
	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		public Color color = Color.white;
		public float lineSpacing = 1f;
		public bool richText = true;
		public Font font;
		public Material material = new Material();
	}
}
