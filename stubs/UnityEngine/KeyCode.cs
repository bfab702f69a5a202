// Stand-in for Unity's engine API (UnityEngine): KeyCode.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Escape = 27
	}
}
