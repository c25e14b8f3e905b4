// Engine stand-in: coroutines and yield instructions. A coroutine runs at once up to its first yield, then
// resumes by what it yielded: null or any other object — next frame (after Update); WaitForSeconds — scaled
// time; CustomYieldInstruction — while keepWaiting; AsyncOperation — when done; WaitForFixedUpdate — after the
// next physics step; WaitForEndOfFrame — after OnGUI; a Coroutine — when it ends; an IEnumerator — run nested.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal Coroutines.Wait wait;
		internal double waitUntil;
		internal int yieldFrame;
		internal int yieldPass;
		internal object waitObject;
		internal List<Coroutine> waiters;
	}

	internal static class Coroutines {
		internal enum Wait { NextFrame, Seconds, Fixed, EndOfFrame, Other, Custom, Async, Nothing }

		static readonly List<Coroutine> running = new List<Coroutine>();
		static int pass;   // counts the resume passes, so a coroutine is resumed at most once per pass

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (owner.destroyed) return null;
			if (!owner.owner.activeInHierarchyFlag && !owner.owner.isAsset) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			c.methodName = methodName;
			if (owner.coroutines == null) owner.coroutines = new List<Coroutine>();
			owner.coroutines.Add(c);
			running.Add(c);
			Step(c);
			return c;
		}

		// Runs the coroutine to its next yield and records what it waits for.
		static void Step(Coroutine c) {
			if (c.done) return;
			object current;
			try {
				if (!c.routine.MoveNext()) { Finish(c); return; }
				current = c.routine.Current;
			} catch (Exception e) {
				Debug.LogException(e);
				Finish(c);
				return;
			}
			if (c.done) return;
			c.yieldFrame = Time.frameCount;
			c.yieldPass = pass;
			c.waitObject = null;
			if (current == null) c.wait = Wait.NextFrame;
			else if (current is WaitForSeconds) {
				c.wait = Wait.Seconds;
				c.waitUntil = Time.time + ((WaitForSeconds)current).seconds;
			} else if (current is WaitForFixedUpdate) c.wait = Wait.Fixed;
			else if (current is WaitForEndOfFrame) c.wait = Wait.EndOfFrame;
			else if (current is Coroutine) {
				Coroutine child = (Coroutine)current;
				if (child.done) c.wait = Wait.NextFrame;
				else {
					c.wait = Wait.Other;
					if (child.waiters == null) child.waiters = new List<Coroutine>();
					child.waiters.Add(c);
				}
			} else if (current is AsyncOperation) {
				c.wait = Wait.Async;
				c.waitObject = current;
			} else if (current is CustomYieldInstruction) {
				c.wait = Wait.Custom;
				c.waitObject = current;
			} else if (current is IEnumerator) {
				Coroutine child = Start(c.owner, (IEnumerator)current, null);
				if (child == null || child.done) c.wait = Wait.NextFrame;
				else {
					c.wait = Wait.Other;
					if (child.waiters == null) child.waiters = new List<Coroutine>();
					child.waiters.Add(c);
				}
			} else c.wait = Wait.NextFrame;
		}

		// Ends a coroutine that ran out; those waiting on it resume at once.
		static void Finish(Coroutine c) {
			if (c.done) return;
			Remove(c);
			if (c.waiters == null) return;
			List<Coroutine> waiters = c.waiters;
			c.waiters = null;
			foreach (Coroutine w in waiters)
				if (!w.done) Step(w);
		}

		// Ends a coroutine without resuming those waiting on it (as the engine does).
		static void Remove(Coroutine c) {
			c.done = true;
			c.wait = Wait.Nothing;
			if (c.owner != null && c.owner.coroutines != null) c.owner.coroutines.Remove(c);
		}

		internal static void StopByName(MonoBehaviour owner, string methodName) {
			if (owner.coroutines == null) return;
			foreach (Coroutine c in owner.coroutines.ToArray())
				if (c.methodName == methodName) Remove(c);
		}

		internal static void StopAll(MonoBehaviour owner) {
			if (owner.coroutines == null || owner.coroutines.Count == 0) return;
			foreach (Coroutine c in owner.coroutines.ToArray()) Remove(c);
		}

		static bool Ready(Coroutine c) {
			switch (c.wait) {
				case Wait.NextFrame: return Time.frameCount > c.yieldFrame;
				case Wait.Seconds: return Time.frameCount > c.yieldFrame && Time.time >= c.waitUntil;
				case Wait.Custom: return Time.frameCount > c.yieldFrame && !((CustomYieldInstruction)c.waitObject).keepWaiting;
				case Wait.Async: return ((AsyncOperation)c.waitObject).isDone;
				default: return false;
			}
		}

		static void ResumeWhere(Func<Coroutine, bool> ready) {
			pass++;
			int currentPass = pass;
			int n = running.Count;
			for (int i = 0; i < n; i++) {
				Coroutine c = running[i];
				if (c.done || c.yieldPass >= currentPass) continue;
				if (ready(c)) Step(c);
			}
		}

		static readonly Func<Coroutine, bool> updateReady = Ready;
		static readonly Func<Coroutine, bool> fixedReady = c => c.wait == Wait.Fixed;
		static readonly Func<Coroutine, bool> endOfFrameReady = c => c.wait == Wait.EndOfFrame;

		// After Update: null, WaitForSeconds, custom instructions, async operations.
		internal static void ResumeUpdate() { ResumeWhere(updateReady); }

		// After each physics step: WaitForFixedUpdate.
		internal static void ResumeFixed() { ResumeWhere(fixedReady); }

		// After OnGUI: WaitForEndOfFrame.
		internal static void ResumeEndOfFrame() { ResumeWhere(endOfFrameReady); }

		// Drops finished coroutines from the running list (end of frame).
		internal static void Compact() { running.RemoveAll(c => c.done); }

		internal static void Reset() {
			foreach (Coroutine c in running) c.done = true;
			running.Clear();
			pass = 0;
		}
	}
}
