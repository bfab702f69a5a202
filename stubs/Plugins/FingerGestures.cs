// Stand-in for the FingerGestures plug-in: a finger's movement is that of the host's touch.
using System;
using UnityEngine;

public static class FingerGestures
{
	public class Finger
	{
		public Vector2 DeltaPosition;
	}

	public static Finger GetFinger(int index)
	{
		Vector2 delta;
		TouchScript.TouchManager.Instance.lastDelta.TryGetValue(index, out delta);
		return new Finger { DeltaPosition = delta };
	}
}
