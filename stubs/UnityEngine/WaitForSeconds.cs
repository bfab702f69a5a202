// Stand-in for Unity's engine API (UnityEngine): WaitForSeconds.
using System;

namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
