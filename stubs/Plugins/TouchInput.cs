// Stand-in for the TouchScript, FingerGestures and iCade input plug-ins: touches come only from the host; no iCade device is ever attached.
using System;
using System.Collections.Generic;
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

	public class TouchManager
	{
		public static TouchManager Instance { get; } = new TouchManager();

		public event EventHandler<Events.TouchEventArgs> TouchesBegan;
		public event EventHandler<Events.TouchEventArgs> TouchesMoved;
		public event EventHandler<Events.TouchEventArgs> TouchesEnded;
		public event EventHandler<Events.TouchEventArgs> TouchesCancelled;

		readonly Dictionary<int, TouchPoint> touches = new Dictionary<int, TouchPoint>();
		internal readonly Dictionary<int, Vector2> lastDelta = new Dictionary<int, Vector2>();

		public void BeginTouch(int id, Vector2 screenPos)
		{
			TouchPoint touch = new TouchPoint(id, screenPos);
			touches[id] = touch;
			lastDelta[id] = Vector2.zero;
			Raise(TouchesBegan, touch);
		}

		public void MoveTouch(int id, Vector2 screenPos)
		{
			TouchPoint touch;
			if (!touches.TryGetValue(id, out touch))
				return;
			lastDelta[id] = new Vector2(screenPos.x - touch.Position.x, screenPos.y - touch.Position.y);
			touch.Position = screenPos;
			Raise(TouchesMoved, touch);
		}

		public void EndTouch(int id)
		{
			TouchPoint touch;
			if (!touches.TryGetValue(id, out touch))
				return;
			touches.Remove(id);
			Raise(TouchesEnded, touch);
		}

		void Raise(EventHandler<Events.TouchEventArgs> handler, TouchPoint touch)
		{
			if (handler != null)
				handler(this, new Events.TouchEventArgs(new List<TouchPoint> { touch }));
		}
	}
}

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

public struct iCadeState
{
	public bool JoystickUp, JoystickDown, JoystickLeft, JoystickRight;
	public bool ButtonA, ButtonB, ButtonC, ButtonD, ButtonE, ButtonF, ButtonG, ButtonH;
}

public static class iCadeBinding
{
	public static iCadeState state;

	public static void setActive(bool active)
	{
	}

	public static void updateState()
	{
		state = new iCadeState();
	}
}
