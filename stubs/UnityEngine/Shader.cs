// Stand-in for Unity's engine API (UnityEngine): Shader.
using System;

namespace UnityEngine
{
	public class Shader : Object
	{
		public bool isSupported { get { return true; } }
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
}
