// Stand-in for Unity's engine API (UnityEngine): SendMessageOptions.
using System;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
