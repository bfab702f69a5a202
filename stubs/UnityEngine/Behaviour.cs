// Stand-in for Unity's engine API (UnityEngine): Behaviour.
using System;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				if (this is MonoBehaviour mb)
					Engine.Sync(mb);
			}
		}
	}
}
