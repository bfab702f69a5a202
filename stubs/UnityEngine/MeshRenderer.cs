// Stand-in for Unity's engine API (UnityEngine): MeshRenderer.
using System;

namespace UnityEngine
{
	public class MeshRenderer : Renderer { }
}
