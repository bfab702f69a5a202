// Stand-in for Unity's engine API (UnityEngine): ExecuteInEditMode.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
