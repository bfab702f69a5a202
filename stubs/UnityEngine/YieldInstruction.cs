// Stand-in for Unity's engine API (UnityEngine): YieldInstruction.
using System;

namespace UnityEngine
{
	public class YieldInstruction { }
}
