// Stand-in for Unity's engine API (UnityEngine): TextAsset.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text = "";

		public TextAsset(string text) { this.text = text; }
		public override string ToString() { return text; }
	}
}
