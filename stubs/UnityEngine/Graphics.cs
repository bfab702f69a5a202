// Stand-in for Unity's engine API (UnityEngine): Graphics.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}
}
