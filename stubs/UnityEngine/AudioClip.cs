// Stand-in for Unity's engine API (UnityEngine): AudioClip.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}
}
