// Stand-in for Unity's engine API (UnityEngine): TextAnchor.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum TextAnchor { MiddleCenter = 4 }
}
