// Engine stand-in: MonoBehaviour — the base of game scripts: coroutines and Invoke timers.
// The lifecycle calls themselves are made by Runtime (frame loop) through ScriptInfo (reflection).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		[NonSerialized] ScriptInfo scriptInfo;
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;
		[NonSerialized] internal List<Coroutine> coroutines;
		[NonSerialized] internal Action callUpdate, callFixedUpdate, callLateUpdate, callOnGUI;

		internal ScriptInfo Info {
			get {
				if (scriptInfo == null) scriptInfo = ScriptInfo.Get(GetType());
				return scriptInfo;
			}
		}

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) {
			IEnumerator routine = Messages.CallForCoroutine(this, methodName, null, false);
			if (routine == null) return null;
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Coroutines.StopByName(this, methodName); }

		public void StopAllCoroutines() { Coroutines.StopAll(this); }

		// ---- Invoke ----

		public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time); }
	}
}
