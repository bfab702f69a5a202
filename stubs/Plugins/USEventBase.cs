// Stand-in for the WellFired uSequencer plug-in: a sequencer plays the timed events under it on the frame clock.
using System;
using UnityEngine;

namespace WellFired
{
	public class USEventBase : MonoBehaviour
	{
		public float FireTime;
		public float Duration;
		public GameObject AffectedObject;

		internal bool fired;
		internal bool ended;

		public virtual void FireEvent()
		{
		}

		public virtual void ProcessEvent(float runningTimeSinceFire)
		{
		}

		public virtual void EndEvent()
		{
		}
	}
}
