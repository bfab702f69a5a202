// Stand-in for Unity's engine API (UnityEngine): Collision.
using System;

namespace UnityEngine
{
	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;
	}
}
