// Stand-in for UnityEngine.LineRenderer (Unity 4): the line's points are kept; nothing is drawn.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		[System.NonSerialized] Vector3[] points = new Vector3[0];
		public bool useWorldSpace = true;

		public void SetVertexCount(int count) { System.Array.Resize(ref points, count); }
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
		public int vertexCount { get { return points.Length; } }
		public Vector3 GetPosition(int index) { return points[index]; }
	}
}
