// Stand-in for Unity's engine API (UnityEngine): Texture2D.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
	}
}
