// Part of the engine stand-in's 2D physics: a circle or a convex polygon (two points make a segment) in
// world space, with the overlap, containment and ray tests Physics2D needs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal class Shape2D
	{
		public bool isCircle;
		public Vector2 c;
		public float r;
		public Vector2[] pts;

		public static Shape2D Circle(Vector2 c, float r) { Shape2D s = new Shape2D(); s.isCircle = true; s.c = c; s.r = r; return s; }
		public static Shape2D Polygon(Vector2[] pts) { Shape2D s = new Shape2D(); s.pts = pts; return s; }

		public Bounds Bounds()
		{
			if (isCircle) return new Bounds(c, new Vector3(r * 2, r * 2, 0));
			Bounds b = new Bounds(pts[0], Vector3.zero);
			foreach (Vector2 p in pts) b.Encapsulate(p);
			return b;
		}

		public bool Contains(Vector2 p)
		{
			if (isCircle) return (p - c).sqrMagnitude <= r * r;
			if (pts.Length < 3) return false;
			bool sign = false;
			for (int i = 0; i < pts.Length; i++)
			{
				Vector2 a = pts[i], b = pts[(i + 1) % pts.Length];
				float cross = (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
				if (i == 0) sign = cross >= 0;
				else if ((cross >= 0) != sign && Math.Abs(cross) > 1e-6f) return false;
			}
			return true;
		}

		static List<Vector2> Axes(Shape2D s)
		{
			List<Vector2> axes = new List<Vector2>();
			if (s.isCircle) return axes;
			int n = s.pts.Length;
			for (int i = 0; i < n; i++)
			{
				Vector2 e = s.pts[(i + 1) % n] - s.pts[i];
				if (e.sqrMagnitude > 1e-12f) axes.Add(new Vector2(-e.y, e.x).normalized);
				if (n == 2) { if (e.sqrMagnitude > 1e-12f) axes.Add(e.normalized); break; }
			}
			return axes;
		}

		void Project(Vector2 axis, out float min, out float max)
		{
			if (isCircle) { float d = Vector2.Dot(c, axis); min = d - r; max = d + r; return; }
			min = max = Vector2.Dot(pts[0], axis);
			foreach (Vector2 p in pts) { float d = Vector2.Dot(p, axis); if (d < min) min = d; if (d > max) max = d; }
		}

		Vector2 Closest(Vector2 p)
		{
			Vector2 best = pts[0];
			foreach (Vector2 q in pts) if ((q - p).sqrMagnitude < (best - p).sqrMagnitude) best = q;
			return best;
		}

		/// <summary>True when the shapes overlap; mtv then pushes b out of a.</summary>
		public static bool Overlap(Shape2D a, Shape2D b, out Vector2 mtv)
		{
			mtv = Vector2.zero;
			if (a.isCircle && b.isCircle)
			{
				Vector2 d = b.c - a.c;
				float dist = d.magnitude, pen = a.r + b.r - dist;
				if (pen <= 0) return false;
				mtv = (dist > 1e-6f ? d / dist : Vector2.up) * pen;
				return true;
			}
			List<Vector2> axes = Axes(a);
			axes.AddRange(Axes(b));
			if (a.isCircle) axes.Add((b.Closest(a.c) - a.c).normalized);
			if (b.isCircle) axes.Add((a.Closest(b.c) - b.c).normalized);
			float best = float.MaxValue;
			foreach (Vector2 axis in axes)
			{
				if (axis.sqrMagnitude < 0.5f) continue;
				float amin, amax, bmin, bmax;
				a.Project(axis, out amin, out amax);
				b.Project(axis, out bmin, out bmax);
				float o = Math.Min(amax, bmax) - Math.Max(amin, bmin);
				// A segment has no width on its own normal: touching counts there.
				bool flat = amax - amin < 1e-6f || bmax - bmin < 1e-6f;
				if (o < 0 || (o == 0 && !flat)) return false;
				if (!flat && o < best)
				{
					best = o;
					mtv = ((bmin + bmax) >= (amin + amax) ? axis : -axis) * o;
				}
			}
			return true;
		}

		/// <summary>Distance along the ray to the shape, or -1.</summary>
		public float Ray(Vector2 o, Vector2 dir)
		{
			if (Contains(o)) return 0f;
			if (isCircle)
			{
				Vector2 m = o - c;
				float b = Vector2.Dot(m, dir), cc = Vector2.Dot(m, m) - r * r;
				float disc = b * b - cc;
				if (disc < 0) return -1f;
				float t = -b - (float)Math.Sqrt(disc);
				return t >= 0 ? t : -1f;
			}
			float best = -1f;
			int n = pts.Length;
			for (int i = 0; i < (n == 2 ? 1 : n); i++)
			{
				Vector2 p = pts[i], q = pts[(i + 1) % n], e = q - p;
				float den = dir.x * e.y - dir.y * e.x;
				if (Math.Abs(den) < 1e-9f) continue;
				Vector2 w = p - o;
				float t = (w.x * e.y - w.y * e.x) / den, u = (w.x * dir.y - w.y * dir.x) / den;
				if (t >= 0 && u >= 0 && u <= 1 && (best < 0 || t < best)) best = t;
			}
			return best;
		}

		public static Vector2[] Hull(Vector2[] p)
		{
			if (p.Length < 3) return p;
			List<Vector2> s = new List<Vector2>(p);
			s.Sort((a, b) => a.x != b.x ? a.x.CompareTo(b.x) : a.y.CompareTo(b.y));
			List<Vector2> h = new List<Vector2>();
			for (int pass = 0; pass < 2; pass++)
			{
				int start = h.Count;
				foreach (Vector2 v in s)
				{
					while (h.Count >= start + 2 && Cross(h[h.Count - 2], h[h.Count - 1], v) <= 0) h.RemoveAt(h.Count - 1);
					h.Add(v);
				}
				h.RemoveAt(h.Count - 1);
				s.Reverse();
			}
			return h.ToArray();
		}

		static float Cross(Vector2 o, Vector2 a, Vector2 b) { return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x); }
	}
}
