// Stand-in for Unity's engine API (UnityEngine): Resources.
using System;

namespace UnityEngine
{
	// Scene objects of the type, inactive ones included (prefabs are not tracked, so they are not found).
	public static class Resources
	{
		public static Object[] FindObjectsOfTypeAll(Type type) { return Object.Find(type, true); }
	}
}
