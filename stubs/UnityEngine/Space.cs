// Stand-in for Unity's engine API (UnityEngine): Space.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }
}
