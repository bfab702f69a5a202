// Stand-in for Unity's engine API (UnityEngine): RenderTexture.
using System;

namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public bool useMipMap;
		public int depth;

		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }

		/// <summary>
		/// Always a new texture; Unity reuses pooled ones.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}
}
