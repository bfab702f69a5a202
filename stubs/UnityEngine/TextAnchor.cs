// Stand-in for Unity's engine API (UnityEngine): TextAnchor.
using System;

namespace UnityEngine
{
	public enum TextAnchor { MiddleCenter = 4 }
}
