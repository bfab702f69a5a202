// Stand-in for Unity's engine API (UnityEngine): TextAsset.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text = "";

		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(text ?? ""); } }
		public override string ToString() { return text; }
	}
}
