// Stand-in for Unity's engine API (UnityEngine): Random.
using System;

namespace UnityEngine
{
	public static class Random
	{
		/// <summary>
		/// Fixed start seed, so runs repeat; Unity seeds itself differently each launch.
		/// </summary>
		static System.Random rng = new System.Random(Engine.DefaultSeed);
		static int seedValue = Engine.DefaultSeed;

		public static int seed { get { return seedValue; } set { seedValue = value; rng = new System.Random(value); } }
		public static float value { get { return rng.Next(0x1000001) / (float)0x1000000; } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return min < max ? rng.Next(min, max) : min; }

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
