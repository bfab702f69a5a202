// Stand-in for Unity's engine API (UnityEngine): GUISkin.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			// An unknown style name creates, caches and returns a new style of that name here;
			// Unity instead logs a warning and returns GUIStyle.none.
			if (!styles.TryGetValue(styleName, out s))
				styles[styleName] = s = new GUIStyle { name = styleName };
			return s;
		}
	}
}
