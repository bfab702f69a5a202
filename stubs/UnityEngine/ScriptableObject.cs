// Stand-in for Unity's engine API (UnityEngine): ScriptableObject.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
