// Stand-in for Unity's engine API (UnityEngine): AudioSource.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
	}
}
