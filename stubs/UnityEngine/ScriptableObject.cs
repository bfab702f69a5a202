// Stand-in for Unity's engine API (UnityEngine): ScriptableObject.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
