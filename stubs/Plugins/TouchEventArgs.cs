// Stand-in for the TouchScript, FingerGestures and iCade input plug-ins: touches come only from the host; no iCade device is ever attached.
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
