// Stand-in for UnityEngine.Sprite: a picture's size (pixels and world units); the pixels are not kept.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public float pixelsPerUnit = 100f;
		public Vector2 pivot;

		/// <summary>Size in world units around the pivot.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f);
				Vector3 center = new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f);
				return new Bounds(center, size);
			}
		}


		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			s.pixelsPerUnit = pixelsPerUnit;
			s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			return s;
		}

		/// <summary>The blank placeholder for missing art: one world unit square, pivot in the middle.</summary>
		internal static Sprite Blank(string name)
		{
			Sprite s = Create(Texture2D.Blank(name), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100f);
			s.name = name;
			return s;
		}
	}
}
