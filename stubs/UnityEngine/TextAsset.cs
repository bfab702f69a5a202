// Stand-in for Unity's engine API (UnityEngine): TextAsset.
using System;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text = "";

		public TextAsset(string text) { this.text = text; }
		public override string ToString() { return text; }
	}
}
