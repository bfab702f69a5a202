// Stand-in for Unity's engine API (UnityEngine): AnimationClip.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	// Clips have only a length (AnimationClip.length, settable here); a clip that was never added never plays.
	public class AnimationClip : Object
	{
		public float length;
	}
}
