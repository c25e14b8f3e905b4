// Engine stand-in: MonoBehaviour — the base of game scripts: coroutines, Invoke timers, print.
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

		public bool useGUILayout { get; set; } = true;

		public static void print(object message) { Debug.Log(message); }

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			return Coroutines.Start(this, routine, null);
		}

		// Old (4.x) name.
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }

		public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }

		Coroutine StartCoroutine(string methodName, object value, bool hasValue) {
			IEnumerator routine = Messages.CallForCoroutine(this, methodName, value, hasValue);
			if (routine == null) return null;
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Coroutines.StopByName(this, methodName); }

		public void StopCoroutine(IEnumerator routine) { Coroutines.StopByRoutine(this, routine); }

		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(routine); }

		public void StopAllCoroutines() { Coroutines.StopAll(this); }

		// ---- Invoke ----

		public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Invokes.Cancel(this, null); }

		public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }

		public bool IsInvoking() { return Invokes.IsInvoking(this, null); }

		public bool IsInvoking(string methodName) { return Invokes.IsInvoking(this, methodName); }
	}
}
