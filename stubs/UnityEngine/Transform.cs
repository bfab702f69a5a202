// Stand-in for Unity's engine API (UnityEngine): Transform (hierarchy, local and world position, rotation, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		public Transform parent
		{
			get { return parentTr; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (p == this || (p != null && p.IsChildOf(this)))
				return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentTr?.children.Remove(this);
			parentTr = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.SyncTree(go);
		}

		static float Div(float a, float b) { return b != 0 ? a / b : a; }

		public Transform root { get { Transform t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
		public int childCount { get { return children.Count; } }
		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.parentTr)
				if (t == p)
					return true;
			return false;
		}
		/// <summary>
		/// Enumerates a copy of the child list, so a foreach that reparents children still visits
		/// each one. Unity's enumerator reads children by index as it goes, so there, moving a
		/// child out during the loop skips the child after it.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// Find by name among the children, or by a path such as "Parent/Child".
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 position
		{
			get { return parentTr != null ? parentTr.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parentTr != null ? parentTr.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return parentTr != null ? parentTr.rotation * localRotation : localRotation; }
			set { localRotation = parentTr != null ? Quaternion.Inverse(parentTr.rotation) * value : value; }
		}
		public Vector3 lossyScale { get { return parentTr != null ? Vector3.Scale(parentTr.lossyScale, localScale) : localScale; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTr != null ? parentTr.TransformPoint(p) : p;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTr != null)
				p = parentTr.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
		}

		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
	}
}
