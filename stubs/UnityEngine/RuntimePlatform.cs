// Stand-in for Unity's engine API (UnityEngine): RuntimePlatform.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsPlayer = 2, WindowsWebPlayer = 5, WindowsEditor = 7, Android = 11, LinuxPlayer = 13
	}
}
