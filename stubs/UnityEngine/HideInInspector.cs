// Stand-in for Unity's engine API (UnityEngine): HideInInspector.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
