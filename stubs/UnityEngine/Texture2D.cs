// Stand-in for Unity's engine API (UnityEngine): Texture2D.
using System;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
	}
}
