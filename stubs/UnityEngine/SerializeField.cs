// Stand-in for Unity's engine API (UnityEngine): SerializeField.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
