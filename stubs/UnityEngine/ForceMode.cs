// Stand-in for Unity's engine API (UnityEngine): ForceMode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse }
}
