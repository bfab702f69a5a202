// Stand-in for Unity's engine API (UnityEngine): Renderer.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public Material sharedMaterial;
		[NonSerialized] bool ownMaterial;

		// As in Unity, the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!ownMaterial && sharedMaterial != null)
					sharedMaterial = new Material(sharedMaterial);
				ownMaterial = true;
				return sharedMaterial ?? (sharedMaterial = new Material((Shader)null));
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
	}
}
