// Stand-in for UnityEngine.SpriteRenderer: the sprite and its colour; bounds follow the sprite's size,
// the object's position and scale.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Vector3 s = transform.lossyScale;
				Bounds b = sprite.bounds;
				Vector3 c = transform.TransformPoint(b.center);
				return new Bounds(c, new Vector3(Mathf.Abs(b.size.x * s.x), Mathf.Abs(b.size.y * s.y), Mathf.Abs(b.size.z * s.z)));
			}
		}
	}
}
