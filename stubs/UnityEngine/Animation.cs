// Stand-in for Unity's engine API (UnityEngine): Animation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		readonly List<KeyValuePair<string, AnimationClip>> clips = new List<KeyValuePair<string, AnimationClip>>();
		string playing;
		double startTime, sampled;

		public void AddClip(AnimationClip clip, string newName) { clips.Add(new KeyValuePair<string, AnimationClip>(newName, clip)); }
		public AnimationClip GetClip(string name) { return clips.FindLast(c => c.Key == name).Value; }
		public bool Play(string animation)
		{
			if (GetClip(animation) == null)
				return false;
			playing = animation;
			startTime = Time.timeD;
			sampled = double.NegativeInfinity;
			return true;
		}
		/// <summary>
		/// Switches at once without blending; Unity's CrossFade fades over 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// No wrap modes: it ends after the clip's length.
		/// </summary>
		public bool IsPlaying(string name) { return name == playing && Time.timeD - startTime < GetClip(name).length; }

		// Once a frame: sends the events of the playing clip whose time has come since the last frame.
		internal void Sample()
		{
			if (playing == null)
				return;
			AnimationClip clip = GetClip(playing);
			double from = sampled - startTime, to = Math.Min(Time.timeD - startTime, clip.length);
			sampled = Time.timeD;
			foreach (AnimationEvent e in clip.events.ToArray())
				if (e.time > from && e.time <= to)
					gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
		}
	}
}
