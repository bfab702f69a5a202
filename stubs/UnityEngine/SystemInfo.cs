// Stand-in for Unity's engine API (UnityEngine): SystemInfo.
using System;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static bool supportsImageEffects { get { return true; } }
	}
}
