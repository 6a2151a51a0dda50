// Stand-in for the Unity engine (UnityEngine): Rigidbody and Collider, without a physics engine.
namespace UnityEngine
{
	public enum ForceMode
	{
		VelocityChange = 2
	}

	// Moves its transform directly; EngineHost adds velocity * fixedDeltaTime to the position each fixed step.
	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += force;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}
}
