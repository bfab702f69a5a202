// Stand-in for Unity's engine API (UnityEngine): RaycastHit.
using System;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
	}
}
