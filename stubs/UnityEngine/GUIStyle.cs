// Stand-in for Unity's engine API (UnityEngine): GUIStyle.
using System;

namespace UnityEngine
{
	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
		public TextAnchor alignment;
	}
}
