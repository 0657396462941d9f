// Stand-in for UnityEngine.LineRenderer (Unity 4): the line's points are kept; nothing is drawn.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		[System.NonSerialized] Vector3[] points = new Vector3[0];

		public void SetVertexCount(int count) { System.Array.Resize(ref points, count); }
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
	}
}
