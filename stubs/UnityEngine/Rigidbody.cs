// Stand-in for Unity's engine API (UnityEngine): Rigidbody.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
				return;
			float dt = Time.deltaTime;
			// Unlike Unity's VelocityChange, other modes here divide by mass.
			velocity += mode == ForceMode.Force ? force * (dt / mass) : mode == ForceMode.Acceleration ? force * dt
				: force / mass;
		}
	}
}
