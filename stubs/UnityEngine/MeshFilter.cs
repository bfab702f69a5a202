// Stand-in for Unity's engine API (UnityEngine): MeshFilter.
using System;

namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}
}
