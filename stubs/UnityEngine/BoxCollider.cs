// Stand-in for Unity's engine API (UnityEngine): BoxCollider.
using System;

namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// The world AABB of the box turned by the transform's rotation.
		public override Bounds bounds
		{
			get
			{
				Vector3 h = Vector3.Scale(size * 0.5f, transform.lossyScale);
				Quaternion r = transform.rotation;
				Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				b.extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
					Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return b;
			}
		}
	}
}
