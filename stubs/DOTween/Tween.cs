// Replacement for DOTween (DG.Tweening): Tween, Tweener and Sequence, run over game time by the tween manager.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	// Normal and Late step in Update / LateUpdate, Fixed in FixedUpdate.
	public enum UpdateType
	{
		Normal,
		Late,
		Fixed
	}

	// A tween plays as soon as it is made. Its clock starts at 0 when it is made; after `delay`
	// it starts (captures its start values) and plays `loops` times (-1: for ever), firing
	// OnUpdate on every step. At the end it fires OnComplete, then kills itself (OnKill).
	// A tween appended to a Sequence is driven by that Sequence instead.
	public abstract class Tween
	{
		internal object target;
		internal Ease ease = Ease.Unset;
		internal float delay;
		internal int loops = 1;
		internal UpdateType updateType = UpdateType.Normal;
		internal bool isIndependentUpdate;
		internal TweenCallback onComplete;
		internal TweenCallback onKill;
		internal TweenCallback onUpdate;

		internal bool active = true;
		internal bool started;
		internal bool completed;
		internal Sequence owner;
		internal float elapsed;

		protected Tween()
		{
			TweenManager.Add(this);
		}

		// Length of one loop, in seconds.
		internal abstract float Duration { get; }

		// Delay plus every loop (one loop when looping for ever).
		internal float FullDuration
		{
			get { return delay + Duration * (loops < 0 ? 1 : Math.Max(1, loops)); }
		}

		// Called once, when the tween starts: captures the start values.
		internal abstract void Startup();

		// Shows the tween at position p (0..1) of one loop.
		internal abstract void ApplyPosition(float p);

		// Moves the tween to time t on its own clock; true when t is at or past its end.
		internal bool Goto(float t)
		{
			if (t < delay) return false;
			if (!started)
			{
				started = true;
				Startup();
			}
			float d = Duration;
			float local = t - delay;
			bool end = loops >= 0 && (d <= 0f || local >= d * Math.Max(1, loops));
			float p;
			if (end || d <= 0f) p = 1f;
			else p = (local % d) / d;
			ApplyPosition(p);
			if (onUpdate != null) onUpdate();
			return end;
		}

		// Advances a free tween by dt seconds.
		internal void Advance(float dt)
		{
			if (!active || owner != null) return;
			elapsed += dt;
			if (Goto(elapsed) && active) Finish();
			if (active && completed) Kill();
		}

		// Jumps to the end state and fires OnComplete (once).
		internal void Finish()
		{
			if (completed) return;
			if (!started)
			{
				started = true;
				Startup();
			}
			ApplyPosition(1f);
			completed = true;
			if (onComplete != null) onComplete();
		}

		// Stops the tween (a no-op once it is dead). With complete, it first jumps to its end
		// state and fires OnComplete. OnKill fires in both cases.
		public void Kill(bool complete = false)
		{
			if (!active) return;
			if (complete) Finish();
			if (!active) return;
			active = false;
			KillChildren();
			if (onKill != null) onKill();
		}

		internal virtual void KillChildren() { }

		// Tweens play as soon as they are made, so there is nothing left to start here.
		public Tween Play()
		{
			return this;
		}

		// Something a coroutine can yield on: waits until the tween completes or is killed.
		public CustomYieldInstruction WaitForCompletion()
		{
			return new WaitForTween(this);
		}

		class WaitForTween : CustomYieldInstruction
		{
			readonly Tween tween;

			public WaitForTween(Tween tween) { this.tween = tween; }

			public override bool keepWaiting
			{
				get { return tween.active && !tween.completed; }
			}
		}
	}

	// A tween of one value from its start (read when the tween starts) to an end value.
	public class Tweener : Tween
	{
		readonly float duration;
		readonly Func<Action<float>> begin;
		Action<float> apply;

		// begin reads the start values and returns the function that shows eased progress e.
		internal Tweener(object target, float duration, Func<Action<float>> begin)
		{
			this.target = target;
			this.duration = duration;
			this.begin = begin;
		}

		internal override float Duration { get { return duration; } }

		internal override void Startup()
		{
			apply = begin();
		}

		internal override void ApplyPosition(float p)
		{
			apply(EaseCurve.Evaluate(ease == Ease.Unset ? EaseCurve.Default : ease, p));
		}
	}

	// Tweens laid out on one timeline: Append puts a tween after everything so far,
	// Insert(at, ..) at a given time (so tweens inserted at 0 run side by side).
	// Each tween starts when its turn comes, so it starts from where the one before it ended.
	// The Sequence's own time runs linearly unless SetEase is given.
	public class Sequence : Tween
	{
		class Slot
		{
			public Tween tween;
			public float at;
			public bool done;
		}

		readonly List<Slot> slots = new List<Slot>();
		float lastTime;

		internal Sequence() { }

		internal override float Duration
		{
			get
			{
				float d = 0f;
				foreach (var slot in slots) d = Math.Max(d, slot.at + slot.tween.FullDuration);
				return d;
			}
		}

		public Sequence Append(Tween tween)
		{
			return Insert(Duration, tween);
		}

		public Sequence Insert(float atPosition, Tween tween)
		{
			if (tween == null || tween.owner != null || tween == this) return this;
			tween.owner = this;
			var slot = new Slot { tween = tween, at = atPosition };
			// Kept in start order; equal starts keep the order they were added in.
			int i = slots.Count;
			while (i > 0 && slots[i - 1].at > atPosition) i--;
			slots.Insert(i, slot);
			return this;
		}

		internal override void Startup() { }

		internal override void ApplyPosition(float p)
		{
			float e = ease == Ease.Unset ? p : EaseCurve.Evaluate(ease, p);
			float time = e * Duration;
			if (time < lastTime)
			{
				// A new loop: put the tweens back to their starts, latest first.
				for (int i = slots.Count - 1; i >= 0; i--)
				{
					var slot = slots[i];
					slot.done = false;
					slot.tween.completed = false;
					if (slot.tween.active && slot.tween.started) slot.tween.ApplyPosition(0f);
				}
			}
			lastTime = time;
			foreach (var slot in slots.ToArray())
			{
				if (slot.done || !slot.tween.active) continue;
				float local = time - slot.at;
				if (local < 0f) continue;
				if (slot.tween.Goto(local))
				{
					slot.done = true;
					slot.tween.completed = true;
					if (slot.tween.onComplete != null) slot.tween.onComplete();
				}
			}
		}

		internal override void KillChildren()
		{
			foreach (var slot in slots.ToArray()) slot.tween.Kill();
		}
	}
}
