// Stand-in for Unity's engine API (UnityEngine): SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static bool supportsImageEffects { get { return true; } }
	}
}
