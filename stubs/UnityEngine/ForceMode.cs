// Stand-in for Unity's engine API (UnityEngine): ForceMode.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse }
}
