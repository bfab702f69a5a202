// Stand-in for the TouchScript plug-in: touches come only from the host.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TouchScript
{
	public class TouchManager
	{
		public static TouchManager Instance { get; } = new TouchManager();

		public event EventHandler<Events.TouchEventArgs> TouchesBegan;
		public event EventHandler<Events.TouchEventArgs> TouchesMoved;
		public event EventHandler<Events.TouchEventArgs> TouchesEnded;
		/// <summary>
		/// Never raised here.
		/// </summary>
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

		/// <summary>
		/// Each touch raises its own event during the call, where TouchScript gathers a frame's
		/// touches into one event.
		/// </summary>
		void Raise(EventHandler<Events.TouchEventArgs> handler, TouchPoint touch)
		{
			if (handler != null)
				handler(this, new Events.TouchEventArgs(new List<TouchPoint> { touch }));
		}
	}
}
