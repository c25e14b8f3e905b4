// Engine stand-in: UnityEvent and UnityAction. Listeners are added in code (the host adds what the
// editor would store as persistent calls) and invoked in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public abstract class UnityEventBase
	{
		List<Delegate> calls = new List<Delegate>();

		protected void Add(Delegate call)
		{
			if (call != null) calls.Add(call);
		}

		// A copy, so listeners may add or remove listeners while the event runs.
		protected Delegate[] Calls()
		{
			return calls.ToArray();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }

		public void Invoke()
		{
			foreach (Delegate call in Calls()) ((UnityAction)call)();
		}
	}
}
