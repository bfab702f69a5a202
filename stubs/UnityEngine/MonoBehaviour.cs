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
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
		public bool IsInvoking() { return invokes.Count > 0; }
		public bool IsInvoking(string methodName) { return invokes.Exists(i => i.method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.CallForResult(this, methodName, value) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Stop(c => c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Stop(c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Stop(c => c == routine); }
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
