// Stand-in for Unity's engine API (UnityEngine): Mesh.
using System;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		// Setting copies the array, as Unity does: a later change to the caller's array is not in the mesh.
		public Vector3[] vertices { get { return verts; } set { verts = (Vector3[])value.Clone(); } }
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
	}
}
