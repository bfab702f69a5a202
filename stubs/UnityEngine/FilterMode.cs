// Stand-in for Unity's engine API (UnityEngine): FilterMode.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear }
}
