// Stand-in for Unity's engine API (UnityEngine): QualitySettings.
using System;

namespace UnityEngine
{
	public static class QualitySettings
	{
		static int level = 3;
		/// <summary>
		/// Fixed names here; Unity takes them from project settings.
		/// </summary>
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, names.Length - 1); }
	}
}
