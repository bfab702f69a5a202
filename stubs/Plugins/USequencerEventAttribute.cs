// Stand-in for the WellFired uSequencer plug-in: a sequencer plays the timed events under it on the frame clock.
using System;
using UnityEngine;

namespace WellFired
{
	[AttributeUsage(AttributeTargets.Class)]
	public class USequencerEventAttribute : Attribute
	{
		public string Path;

		public USequencerEventAttribute(string path)
		{
			Path = path;
		}
	}
}
