// Stand-in for Unity's engine API (UnityEngine): YieldInstruction.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }
}
