// Stand-in for UnityEngine.Physics2D: a small 2D physics, just enough for the battles. Each fixed step moves
// the bodies by their velocity (dynamic bodies also by gravity and forces), pushes a dynamic body out of the
// solid colliders it meets, and sends OnTriggerEnter2D / OnCollisionEnter2D (and the Exit messages) when two
// colliders start (or stop) touching. The queries answer from the same shapes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		public static bool raycastsHitTriggers = true;

		static HashSet<long> ignoredLayers = new HashSet<long>();
		static Dictionary<long, KeyValuePair<Collider2D, Collider2D>> touching = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();

		internal static void Reset()
		{
			ignoredLayers = new HashSet<long>();
			touching = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();
			gravity = new Vector2(0f, -9.81f);
		}

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			long k = LayerKey(layer1, layer2);
			if (ignore) ignoredLayers.Add(k); else ignoredLayers.Remove(k);
		}
		static long LayerKey(int a, int b) { return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a; }

		static List<Collider2D> Colliders()
		{
			List<Collider2D> r = new List<Collider2D>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is Collider2D && !c.destroyed && ((Collider2D)c).enabled) r.Add((Collider2D)c);
			}
			return r;
		}

		internal static void Simulate(float dt)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
				if (rb == null) continue;
				if (!rb.isKinematic)
				{
					rb.velocity += (gravity * rb.gravityScale + rb.force / rb.mass) * dt;
					if (rb.drag > 0) rb.velocity *= 1f / (1f + rb.drag * dt);
					// Angular speed grows by torque over mass here, while Unity divides torque by
					// the body's moment of inertia.
					if (!rb.fixedAngle) rb.angularVelocity += rb.torque / rb.mass * Mathf.Rad2Deg * dt;
				}
				rb.force = Vector2.zero;
				rb.torque = 0f;
				if (rb.velocity != Vector2.zero) rb.transform.position += (Vector3)(rb.velocity * dt);
				if (!rb.fixedAngle && rb.angularVelocity != 0f) rb.transform.Rotate(new Vector3(0f, 0f, rb.angularVelocity * dt), Space.World);
			}
			Contacts();
		}

		static void Contacts()
		{
			List<Collider2D> all = Colliders();
			// Each collider's outline and box are taken once a step, and again for the bodies a push moves.
			Rigidbody2D[] bodies = new Rigidbody2D[all.Count];
			List<Shape2D>[] shapes = new List<Shape2D>[all.Count];
			Bounds[] boxes = new Bounds[all.Count];
			for (int k = 0; k < all.Count; k++) { bodies[k] = all[k].attachedRigidbody; Outline(all[k], out shapes[k], out boxes[k]); }
			Dictionary<long, KeyValuePair<Collider2D, Collider2D>> now = new Dictionary<long, KeyValuePair<Collider2D, Collider2D>>();
			List<KeyValuePair<Collider2D, Collider2D>> entered = new List<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					Rigidbody2D ra = bodies[i], rb = bodies[j];
					if (ra == null && rb == null) continue;
					if (ReferenceEquals(ra, rb)) continue;
					if (ignoredLayers.Contains(LayerKey(a.gameObject.layer, b.gameObject.layer))) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool dynA = ra != null && !ra.isKinematic, dynB = rb != null && !rb.isKinematic;
					if (!trigger && !dynA && !dynB) continue;
					Vector2 mtv;
					if (!boxes[i].Intersects(boxes[j]) || !Overlap(shapes[i], shapes[j], out mtv)) continue;
					long key = PairKey(a, b);
					now[key] = new KeyValuePair<Collider2D, Collider2D>(a, b);
					if (!touching.ContainsKey(key)) entered.Add(now[key]);
					if (trigger) continue;
					Resolve(ra, dynA, rb, dynB, mtv);
					for (int k = 0; k < all.Count; k++)
						if ((dynA && ReferenceEquals(bodies[k], ra)) || (dynB && ReferenceEquals(bodies[k], rb))) Outline(all[k], out shapes[k], out boxes[k]);
				}
			}
			Dictionary<long, KeyValuePair<Collider2D, Collider2D>> before = touching;
			touching = now;
			foreach (KeyValuePair<Collider2D, Collider2D> p in entered) Notify(p.Key, p.Value, true);
			foreach (KeyValuePair<long, KeyValuePair<Collider2D, Collider2D>> p in before)
				if (!now.ContainsKey(p.Key)) Notify(p.Value.Key, p.Value.Value, false);
		}

		static long PairKey(Collider2D a, Collider2D b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		static void Outline(Collider2D c, out List<Shape2D> shapes, out Bounds box)
		{
			shapes = c.Shapes();
			box = shapes.Count > 0 ? shapes[0].Bounds() : new Bounds();
			for (int i = 1; i < shapes.Count; i++) box.Encapsulate(shapes[i].Bounds());
		}

		static bool Overlap(List<Shape2D> a, List<Shape2D> b, out Vector2 mtv)
		{
			mtv = Vector2.zero;
			foreach (Shape2D sa in a)
				foreach (Shape2D sb in b)
					if (Shape2D.Overlap(sa, sb, out mtv)) return true;
			return false;
		}

		/// <summary>Pushes the dynamic body (or both, half each) out along mtv and stops it moving into the other.</summary>
		static void Resolve(Rigidbody2D ra, bool dynA, Rigidbody2D rb, bool dynB, Vector2 mtv)
		{
			// No friction or bounce is applied here, and two dynamic bodies each move by half;
			// Unity's solver uses the colliders' physics materials and shares the push by mass.
			float m = mtv.magnitude;
			if (m < 1e-6f) return;
			Vector2 n = mtv / m;
			float shareA = dynA && dynB ? 0.5f : (dynA ? 1f : 0f);
			float shareB = 1f - shareA;
			if (dynA)
			{
				ra.transform.position -= (Vector3)(mtv * shareA);
				float vn = Vector2.Dot(ra.velocity, n);
				if (vn > 0) ra.velocity -= n * vn;
			}
			if (dynB)
			{
				rb.transform.position += (Vector3)(mtv * shareB);
				float vn = Vector2.Dot(rb.velocity, n);
				if (vn < 0) rb.velocity -= n * vn;
			}
		}

		static void Notify(Collider2D a, Collider2D b, bool enter)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			Send(a, b, trigger, enter);
			Send(b, a, trigger, enter);
		}

		static void Send(Collider2D self, Collider2D other, bool trigger, bool enter)
		{
			if (self.destroyed || other.destroyed) return;
			string message = (trigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter2D" : "Exit2D");
			object arg = other;
			if (!trigger)
			{
				Collision2D col = new Collision2D();
				col.collider = other;
				col.rigidbody = other.attachedRigidbody;
				Rigidbody2D mine = self.attachedRigidbody;
				col.relativeVelocity = (col.rigidbody != null ? col.rigidbody.velocity : Vector2.zero) - (mine != null ? mine.velocity : Vector2.zero);
				arg = col;
			}
			List<GameObject> targets = new List<GameObject> { self.gameObject };
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
			foreach (GameObject go in targets)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && go.activeInHierarchy) Engine.Call((MonoBehaviour)c, message, arg);
		}

		// ---- queries ----

		static bool InMask(Collider2D c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			Shape2D circle = Shape2D.Circle(point, radius);
			List<Collider2D> r = new List<Collider2D>();
			foreach (Collider2D c in Colliders())
			{
				if (!InMask(c, layerMask)) continue;
				foreach (Shape2D s in c.Shapes())
				{
					Vector2 mtv;
					if (Shape2D.Overlap(circle, s, out mtv)) { r.Add(c); break; }
				}
			}
			return r.ToArray();
		}
		public static Collider2D OverlapCircle(Vector2 point, float radius) { return OverlapCircle(point, radius, DefaultRaycastLayers); }
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			foreach (Collider2D c in Colliders())
				if (InMask(c, layerMask) && c.OverlapPoint(point)) return c;
			return null;
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return RaycastAll(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { return RaycastAll(origin, direction, distance, DefaultRaycastLayers); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 dir = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Colliders())
			{
				if (!InMask(c, layerMask) || (c.isTrigger && !raycastsHitTriggers)) continue;
				float best = -1f;
				foreach (Shape2D s in c.Shapes())
				{
					float t = s.Ray(origin, dir);
					if (t >= 0 && (best < 0 || t < best)) best = t;
				}
				if (best < 0 || best > distance) continue;
				RaycastHit2D h = new RaycastHit2D();
				h.collider = c;
				h.distance = best;
				h.point = origin + dir * best;
				h.fraction = float.IsInfinity(distance) ? 0f : best / distance;
				// The normal always points back along the ray here; Unity gives the normal of the
				// surface that was hit.
				h.normal = -dir;
				hits.Add(h);
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D[] all = RaycastAll(origin, direction, distance, layerMask);
			return all.Length > 0 ? all[0] : new RaycastHit2D();
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Vector2 normal;
		public float distance;
		public float fraction;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public class Collision2D
	{
		public Collider2D collider;
		public Rigidbody2D rigidbody;
		public Vector2 relativeVelocity;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public bool enabled { get { return true; } }
	}
}
