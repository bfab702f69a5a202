// Stand-in for Unity's engine API (UnityEngine): Debug.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Plain stdout line; Unity logs an error.
		/// </summary>
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogException(Exception exception) { Log("Exception: " + exception); }
	}
}
