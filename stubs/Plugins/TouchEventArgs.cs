// Stand-in for the TouchScript plug-in: touches come only from the host.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript.Events
{
	public class TouchEventArgs : EventArgs
	{
		public IList<TouchPoint> TouchPoints { get; private set; }

		public TouchEventArgs(IList<TouchPoint> touchPoints)
		{
			TouchPoints = touchPoints;
		}
	}
}
