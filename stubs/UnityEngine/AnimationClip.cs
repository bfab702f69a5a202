// Stand-in for Unity's engine API (UnityEngine): AnimationClip.
using System.Collections.Generic;

namespace UnityEngine
{
	// Clips have a length (AnimationClip.length, settable here) and their events; a clip that was never added never plays.
	public class AnimationClip : Object
	{
		public float length;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}
}
