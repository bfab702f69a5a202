// Stand-in for Unity's engine API (UnityEngine): KeyCode.
using System;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Escape = 27
	}
}
