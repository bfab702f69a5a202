// Stand-in for Unity's engine API (UnityEngine): FilterMode.
using System;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear }
}
