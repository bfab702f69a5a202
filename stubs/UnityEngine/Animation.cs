// Stand-in for Unity's engine API (UnityEngine): Animation.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		readonly List<KeyValuePair<string, AnimationClip>> clips = new List<KeyValuePair<string, AnimationClip>>();
		string playing;
		double startTime;

		public void AddClip(AnimationClip clip, string newName) { clips.Add(new KeyValuePair<string, AnimationClip>(newName, clip)); }
		public AnimationClip GetClip(string name) { return clips.FindLast(c => c.Key == name).Value; }
		public bool Play(string animation)
		{
			if (GetClip(animation) == null)
				return false;
			playing = animation;
			startTime = Time.timeD;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void Stop() { playing = null; }
		public bool IsPlaying(string name) { return name == playing && Time.timeD - startTime < GetClip(name).length; }
		public bool isPlaying { get { return playing != null && IsPlaying(playing); } }
	}
}
