// Stand-in for UnityEngine.GUIText (Unity 4): a text shown on screen at its transform's viewport position.
// The text is kept for the host to read; nothing is drawn.
namespace UnityEngine
{
	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
		public FontStyle fontStyle;
		public TextAlignment alignment;
		public Color color = Color.white;
		public Font font;
		public Material material = new Material();
	}
}
