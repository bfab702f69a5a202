// Stand-in for the WellFired uSequencer plug-in: a sequencer plays the timed events under it on the frame clock.
using System;
using System.Linq;
using UnityEngine;

namespace WellFired
{
	public class USSequencer : MonoBehaviour
	{
		public float Duration;

		public bool IsPlaying { get; private set; }
		public float RunningTime { get; private set; }

		USEventBase[] events = new USEventBase[0];

		public void Play()
		{
			if (IsPlaying)
				return;
			if (RunningTime <= 0 || RunningTime >= Duration)
				Rewind();
			IsPlaying = true;
		}

		public void Stop()
		{
			EndFired();
			Rewind();
		}

		/// <summary>
		/// Moving back leaves fired and ended events as they are, so none fires again until a
		/// rewind; uSequencer undoes events the time moves back past.
		/// </summary>
		public void SkipTimelineTo(float time)
		{
			MoveTo(time);
		}

		public void Update()
		{
			if (IsPlaying)
				MoveTo(RunningTime + Time.deltaTime);
		}

		void Rewind()
		{
			RunningTime = 0;
			events = GetComponentsInChildren<USEventBase>(true).OrderBy(e => e.FireTime).ToArray();
			foreach (USEventBase e in events)
			{
				e.fired = false;
				e.ended = false;
			}
		}

		void MoveTo(float time)
		{
			RunningTime = Math.Min(time, Duration);
			foreach (USEventBase e in events)
			{
				if (e.ended || RunningTime < e.FireTime)
					continue;
				if (!e.fired)
				{
					e.fired = true;
					e.FireEvent();
				}
				e.ProcessEvent(Math.Min(RunningTime - e.FireTime, Math.Max(e.Duration, 0)));
				if (RunningTime >= e.FireTime + e.Duration)
				{
					e.ended = true;
					e.EndEvent();
				}
			}
			if (RunningTime >= Duration)
				EndFired();
		}

		void EndFired()
		{
			IsPlaying = false;
			foreach (USEventBase e in events)
			{
				if (e.fired && !e.ended)
				{
					e.ended = true;
					e.EndEvent();
				}
			}
		}
	}
}
