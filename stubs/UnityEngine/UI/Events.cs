// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent, the listener lists behind
// onClick and friends. Only runtime listeners (AddListener) are kept; they are not serialised, so
// Instantiate does not copy them, as in the engine. Invoke calls a snapshot of the list in order,
// skipping listeners whose target object was destroyed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized] List<Delegate> m_Calls;

		internal List<Delegate> Calls { get { return m_Calls ?? (m_Calls = new List<Delegate>()); } }
		protected void AddCall(Delegate d) { if (d != null) Calls.Add(d); }
		// A listener whose target is a destroyed engine object is skipped, as the engine does.
		protected IEnumerable<Delegate> Snapshot()
		{
			if (m_Calls == null) yield break;
			foreach (var d in m_Calls.ToArray())
				if (!(d.Target is Object o) || o != null) yield return d;
		}

		public void RemoveAllListeners() { m_Calls?.Clear(); }
		public override string ToString() { return base.ToString() + " " + GetType().FullName; }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void Invoke() { foreach (UnityAction c in Snapshot()) c(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Snapshot()) c(arg0); }
	}
}
