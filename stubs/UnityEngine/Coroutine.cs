// Stand-in for Unity's engine API (UnityEngine): Coroutine.
using System;
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal bool done;
		internal int lastFrame;
		internal double waitUntil;
		internal Coroutine waitFor;
	}
}
