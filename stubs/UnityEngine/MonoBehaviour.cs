// Stand-in for Unity's engine API (UnityEngine): MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// Lifecycle state: awoken (Awake ran), live (OnEnable ran and OnDisable has not since), started (Start ran).
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started, pendingAwake;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Engine.InvokeEntry> invokes = new List<Engine.InvokeEntry>();

		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invokes.Add(new Engine.InvokeEntry { method = methodName, due = Time.timeD + time, rate = repeatRate });
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Stop(c => true); }

		void Stop(Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines)
				if (which(c))
					c.done = true;
			coroutines.RemoveAll(which);
		}
	}
}
