// Stand-in for Unity's engine API (UnityEngine): MeshRenderer.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class MeshRenderer : Renderer { }
}
