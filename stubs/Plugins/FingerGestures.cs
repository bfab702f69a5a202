// Stand-in for the TouchScript, FingerGestures and iCade input plug-ins: touches come only from the host; no iCade device is ever attached.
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
