// Stand-in for the TouchScript, FingerGestures and iCade input plug-ins: touches come only from the host; no iCade device is ever attached.
using System;
using UnityEngine;

namespace TouchScript
{
	public class TouchPoint
	{
		public int Id { get; private set; }
		public Vector2 Position { get; internal set; }

		public TouchPoint(int id, Vector2 position)
		{
			Id = id;
			Position = position;
		}
	}
}
