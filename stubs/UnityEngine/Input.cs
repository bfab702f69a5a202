// Stand-in for Unity's engine API (UnityEngine): Input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The host sets buttons, axes and keys; GetButtonDown/GetKeyDown are true only in the first frame after the press.
	public static class Input
	{
		class State
		{
			public bool held;
			public int downFrame = -1;
		}

		static readonly Dictionary<object, State> states = new Dictionary<object, State>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static void SetButton(string name, bool down) { Set(name, down); }
		public static void SetKey(KeyCode key, bool down) { Set(key, down); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void ClearAll() { states.Clear(); axes.Clear(); }

		static void Set(object id, bool down)
		{
			State s;
			if (!states.TryGetValue(id, out s))
				states[id] = s = new State();
			if (s.held == down)
				return;
			s.held = down;
			if (down)
				s.downFrame = Time.frameCount + 1;
		}

		static State Get(object id)
		{
			State s;
			return states.TryGetValue(id, out s) ? s : new State();
		}

		public static bool GetButton(string name) { return Get(name).held; }
		public static bool GetButtonDown(string name) { State s = Get(name); return s.held && s.downFrame == Time.frameCount; }
		public static bool GetKeyDown(KeyCode key) { State s = Get(key); return s.held && s.downFrame == Time.frameCount; }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		/// <summary>
		/// Returns the stored value just as GetAxis does; in Unity GetAxis smooths keyboard-driven
		/// axes while GetAxisRaw gives the unsmoothed value.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static string[] GetJoystickNames() { return new string[0]; }
	}
}
