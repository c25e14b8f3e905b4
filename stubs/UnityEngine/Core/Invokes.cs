// Engine stand-in: MonoBehaviour.Invoke timers (scaled time), run after the coroutines each frame;
// cancelled when the behaviour is destroyed.
using System.Collections.Generic;

namespace UnityEngine {
	internal static class Invokes {
		sealed class Timer {
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
			internal bool cancelled;
		}

		static readonly List<Timer> timers = new List<Timer>();

		internal static void Add(MonoBehaviour owner, string method, float delay) {
			if (string.IsNullOrEmpty(method)) {
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + ". couldn't be called (no method name).");
				return;
			}
			Timer t = new Timer();
			t.owner = owner;
			t.method = method;
			t.due = Time.timeD + delay;
			timers.Add(t);
		}

		internal static void Cancel(MonoBehaviour owner, string method) {
			foreach (Timer t in timers)
				if (ReferenceEquals(t.owner, owner) && (method == null || t.method == method)) t.cancelled = true;
		}

		internal static void Run() {
			if (timers.Count == 0) return;
			Timer[] now = timers.ToArray();
			foreach (Timer t in now) {
				if (t.cancelled) continue;
				if (t.owner.destroyed) { t.cancelled = true; continue; }
				if (t.due > Time.timeD + 1e-9) continue;
				t.cancelled = true;
				if (!Messages.CallByName(t.owner, t.method))
					Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
			}
			timers.RemoveAll(t => t.cancelled);
		}

		internal static void Reset() { timers.Clear(); }
	}
}
