// Stand-in for Unity's Rigidbody and Rigidbody2D (UnityEngine), see README.
namespace UnityEngine
{
	// Mass 1. Moves its transform each fixed step by its velocity (linear drag), turns it by its angular velocity (angular drag);
	// gravity pulls when useGravity. Collisions do not push it.
	public sealed class Rigidbody : Component
	{
		internal Vector3 velocity, spin;

		public bool useGravity { get; set; } = true;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;

		public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force * Time.fixedDeltaTime; }
		public void AddTorque(Vector3 torque, ForceMode mode) { spin = spin + torque * Time.fixedDeltaTime; }

		internal void Step(float dt)
		{
			if (useGravity) velocity = velocity + new Vector3(0f, -9.81f * dt, 0f);
			transform.position = transform.position + velocity * dt;
			float w = spin.Mag;
			if (w > 0f) transform.rotation = Quaternion.Mul(Quaternion.Axis(w * dt * Mathf.Rad2Deg, spin), transform.rotation);
			velocity = velocity * Mathf.Clamp01(1f - drag * dt);
			spin = spin * Mathf.Clamp01(1f - angularDrag * dt);
		}
	}

	// Kinematic (it stays where its transform puts it) until a force is added; from then on it flies: velocity and gravity.
	public sealed class Rigidbody2D : Component
	{
		internal Vector2 velocity;
		internal bool flying;

		// Unity's default ForceMode2D.Force on mass 1: the velocity changes by force * fixed step.
		public void AddForce(Vector2 force)
		{
			velocity = new Vector2(velocity.x + force.x * Time.fixedDeltaTime, velocity.y + force.y * Time.fixedDeltaTime);
			flying = true;
		}

		internal void Step(float dt)
		{
			if (!flying) return;
			velocity.y -= 9.81f * dt;
			transform.position = transform.position + new Vector3(velocity.x * dt, velocity.y * dt, 0f);
		}
	}
}
