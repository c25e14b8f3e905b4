// Replacement for DOTween (DG.Tweening): the static entry points and the manager that steps the tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		// Tweens a float from getter() (read when the tween starts) to endValue.
		public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			return new Tweener(null, duration, () =>
			{
				float from = getter();
				return e => setter(from + (endValue - from) * e);
			});
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		// Kills every running tween (not those inside a Sequence) whose target is this object;
		// returns how many.
		public static int Kill(object target, bool complete = false)
		{
			int count = 0;
			foreach (var tween in TweenManager.Snapshot())
			{
				if (tween.active && tween.owner == null && tween.target != null && ReferenceEquals(tween.target, target))
				{
					tween.Kill(complete);
					count++;
				}
			}
			return count;
		}
	}

	// Holds the live tweens and steps them from a hidden DontDestroyOnLoad object:
	// Normal in Update, Late in LateUpdate, Fixed in FixedUpdate. Normal and Late tweens run on
	// scaled time, or on unscaled time with SetUpdate(true); Fixed tweens advance one fixed step
	// (Time.fixedDeltaTime) per FixedUpdate.
	// A tween whose target is a destroyed engine object is killed; so is one whose step throws
	// (with a warning).
	internal static class TweenManager
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static TweenDriver driver;

		public static void Add(Tween tween)
		{
			EnsureDriver();
			tweens.Add(tween);
		}

		public static Tween[] Snapshot()
		{
			return tweens.ToArray();
		}

		static void EnsureDriver()
		{
			if (driver != null) return;
			// A missing driver means none was made yet, or the world it lived in was torn down:
			// tweens from that world go with it.
			tweens.Clear();
			var go = new GameObject("[DOTween]");
			go.hideFlags = HideFlags.HideInHierarchy;
			UnityEngine.Object.DontDestroyOnLoad(go);
			driver = go.AddComponent<TweenDriver>();
		}

		public static void Step(UpdateType type)
		{
			foreach (var tween in tweens.ToArray())
			{
				if (!tween.active || tween.owner != null || tween.updateType != type) continue;
				var engineTarget = tween.target as UnityEngine.Object;
				if ((object)engineTarget != null && engineTarget == null)
				{
					tween.Kill();
					continue;
				}
				float dt;
				if (type == UpdateType.Fixed) dt = Time.fixedDeltaTime;
				else dt = tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
				try
				{
					tween.Advance(dt);
				}
				catch (Exception e)
				{
					Debug.LogWarning("DOTween: a tween was stopped by an exception in its step: " + e.Message);
					tween.Kill();
				}
			}
			tweens.RemoveAll(t => !t.active || t.owner != null);
		}
	}

	internal class TweenDriver : MonoBehaviour
	{
		void Update() { TweenManager.Step(UpdateType.Normal); }
		void LateUpdate() { TweenManager.Step(UpdateType.Late); }
		void FixedUpdate() { TweenManager.Step(UpdateType.Fixed); }
	}
}
