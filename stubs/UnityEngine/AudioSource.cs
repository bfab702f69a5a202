// Stand-in for Unity's engine API (UnityEngine): AudioSource.
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
	}
}
