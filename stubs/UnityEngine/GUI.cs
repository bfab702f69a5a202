// Stand-in for Unity's engine API (UnityEngine): GUI.
using System;

namespace UnityEngine
{
	// Labels print a line ("GUI.Label: text"); they are drawn only from OnGUI, which runs when Engine.CallOnGUI is set.
	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static void Label(Rect position, string text) { Console.Out.WriteLine("GUI.Label: " + text); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
	}
}
