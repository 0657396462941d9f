// Stand-in for UnityEngine.Rigidbody2D (Unity 4): a body that Physics2D moves by its velocity each fixed
// step; a dynamic (not kinematic) body also takes gravity, forces and torque.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1f;
		public float gravityScale = 1f;
		public float drag;
		public bool isKinematic;
		public bool fixedAngle;
		[System.NonSerialized] internal Vector2 force;
		[System.NonSerialized] internal float torque;

		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public float rotation { get { return transform.eulerAngles.z; } set { Vector3 e = transform.eulerAngles; e.z = value; transform.eulerAngles = e; } }

		public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }
		public void AddForce(Vector2 f, ForceMode2D mode)
		{
			if (isKinematic) return;
			if (mode == ForceMode2D.Impulse) velocity += f / mass;
			else force += f;
		}
		public void AddTorque(float t) { AddTorque(t, ForceMode2D.Force); }
		public void AddTorque(float t, ForceMode2D mode)
		{
			if (isKinematic) return;
			if (mode == ForceMode2D.Impulse) angularVelocity += t / mass;
			else torque += t;
		}
	}

	public enum ForceMode2D { Force = 0, Impulse = 1 }
}
