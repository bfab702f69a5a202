// Stand-in for Unity's engine API (UnityEngine): Time.
using System;

namespace UnityEngine
{
	// Driven by Engine.Step: a frame is Engine.FrameTime scaled by timeScale, with one FixedUpdate and physics step of
	// that same length (none while timeScale is 0); fixedDeltaTime only keeps the value the game sets.
	public static class Time
	{
		internal static double timeD;

		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)timeD; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			timeD = 0;
			deltaTime = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
