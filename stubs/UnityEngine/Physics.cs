// Stand-in for the Unity engine's physics, plain: a Rigidbody that is not kinematic moves by its
// velocity each physics step (Engine.Frame); torques and wheel values are kept, not simulated.
// Contacts come from the host as OnTrigger... and OnCollision... messages.
namespace UnityEngine
{
	public enum ForceMode { VelocityChange = 2 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce (Vector3 force, ForceMode mode)
		{
			velocity += force;
		}

		/// <summary>Not simulated: the plain physics has no angular motion.</summary>
		public void AddRelativeTorque (Vector3 torque)
		{
		}
	}

	public class Collider : Component
	{
	}

	/// <summary>The contact that OnCollisionEnter, Stay and Exit receive.</summary>
	public class Collision
	{
		public GameObject gameObject { get; }
		public Collision (GameObject other) { gameObject = other; }
	}

	public class WheelCollider : Collider
	{
		public float motorTorque, brakeTorque, steerAngle;
	}

	public struct WheelHit
	{
	}

	public class Terrain : Component
	{
	}
}
