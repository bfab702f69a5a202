// Stand-in for Unity's engine API (UnityEngine): SerializeField.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
