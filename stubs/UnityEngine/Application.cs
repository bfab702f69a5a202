// Stand-in for Unity's engine API (UnityEngine): Application.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static int targetFrameRate { get; set; } = -1;
		public static bool isPlaying { get { return true; } }

		public static void LoadLevel(string name) { Engine.pendingLoad = name; }
		/// <summary>
		/// Unlike Unity, no process exit; RunFrames stops instead.
		/// </summary>
		public static void Quit() { Console.Out.WriteLine("Application.Quit"); Engine.QuitRequested = true; }
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
	}
}
