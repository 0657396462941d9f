// Stand-in for UnityEngine.Collider2D and its shapes (Unity 4 names: "center"). Each shape gives its
// outline in world space, which Physics2D uses for contacts and queries.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public PhysicsMaterial2D sharedMaterial;

		/// <summary>The rigidbody on this object or the nearest parent.</summary>
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				List<Shape2D> shapes = Shapes();
				if (shapes.Count == 0) return new Bounds(transform.position, Vector3.zero);
				Bounds b = shapes[0].Bounds();
				for (int i = 1; i < shapes.Count; i++) b.Encapsulate(shapes[i].Bounds());
				return b;
			}
		}

		public bool OverlapPoint(Vector2 point)
		{
			foreach (Shape2D s in Shapes()) if (s.Contains(point)) return true;
			return false;
		}

		internal virtual List<Shape2D> Shapes() { return new List<Shape2D>(); }

		internal Vector2 World(Vector2 local) { return transform.TransformPoint(new Vector3(local.x, local.y, 0f)); }

		internal float ScaleAbs
		{
			get { Vector3 s = transform.lossyScale; return Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		public Vector2 center;
		public Vector2 offset { get { return center; } set { center = value; } }

		internal override List<Shape2D> Shapes()
		{
			return new List<Shape2D> { Shape2D.Circle(World(center), radius * ScaleAbs) };
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 center;
		public Vector2 offset { get { return center; } set { center = value; } }

		internal override List<Shape2D> Shapes()
		{
			Vector2 h = size * 0.5f;
			return new List<Shape2D> { Shape2D.Polygon(new[] {
				World(center + new Vector2(-h.x, -h.y)), World(center + new Vector2(h.x, -h.y)),
				World(center + new Vector2(h.x, h.y)), World(center + new Vector2(-h.x, h.y)) }) };
		}
	}

	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

		internal override List<Shape2D> Shapes()
		{
			List<Shape2D> r = new List<Shape2D>();
			for (int i = 0; i + 1 < points.Length; i++)
				r.Add(Shape2D.Polygon(new[] { World(points[i]), World(points[i + 1]) }));
			return r;
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

		/// <summary>The outline's convex hull.</summary>
		internal override List<Shape2D> Shapes()
		{
			Vector2[] w = new Vector2[points.Length];
			for (int i = 0; i < points.Length; i++) w[i] = World(points[i]);
			// A concave outline becomes its convex hull in this stub, unlike Unity, which keeps
			// the concave shape for contacts and queries.
			return new List<Shape2D> { Shape2D.Polygon(Shape2D.Hull(w)) };
		}
	}

	public class PhysicsMaterial2D : Object
	{
	}
}
