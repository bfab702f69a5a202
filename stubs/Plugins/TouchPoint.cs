// Stand-in for the TouchScript plug-in: touches come only from the host.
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
