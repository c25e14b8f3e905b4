// Engine stand-in: the legacy Animation component: clips, one AnimationState per clip, and the per-frame
// update (advance, fade, sample curves with the highest layer / heaviest / latest state winning, fire events).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;
		public AnimationCullingType cullingType = AnimationCullingType.AlwaysAnimate;

		// Persistent: the clips and the names they were added under.
		List<AnimationClip> clipList = new List<AnimationClip>();
		List<string> clipNames = new List<string>();

		[NonSerialized] List<AnimationState> states;
		[NonSerialized] bool registered;

		static readonly List<Animation> liveAnimations = new List<Animation>();
		static int playCounter;

		List<AnimationState> States
		{
			get
			{
				if (states == null) BuildStates();
				return states;
			}
		}

		void BuildStates()
		{
			states = new List<AnimationState>();
			for (int i = 0; i < clipList.Count; i++) states.Add(new AnimationState(this, clipList[i], clipNames[i]));
			if (clip != null && Find(clip.name) == null) AddClip(clip, clip.name);
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in States)
				if (s.name == name) return s;
			return null;
		}

		public AnimationState this[string name] { get { return Find(name); } }

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.playing;
		}

		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null || newName == null) return;
			List<AnimationState> list = States;
			int i = clipNames.IndexOf(newName);
			if (i >= 0)
			{
				clipList[i] = clip;
				AnimationState existing = Find(newName);
				if (existing != null) existing.SetClip(clip);
				else list.Add(new AnimationState(this, clip, newName));
				return;
			}
			clipList.Add(clip);
			clipNames.Add(newName);
			list.Add(new AnimationState(this, clip, newName));
		}

		public void RemoveClip(string clipName)
		{
			RemoveWhere(i => clipNames[i] == clipName, s => s.name == clipName);
		}

		public void RemoveClip(AnimationClip clip)
		{
			if (clip == null) return;
			RemoveWhere(i => clipList[i] == clip, s => s.clip == clip);
		}

		void RemoveWhere(Predicate<int> entry, Predicate<AnimationState> state)
		{
			for (int i = clipList.Count - 1; i >= 0; i--)
			{
				if (!entry(i)) continue;
				clipList.RemoveAt(i);
				clipNames.RemoveAt(i);
			}
			List<AnimationState> list = States;
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (!state(list[i])) continue;
				list[i].removed = true;
				list[i].playing = false;
				list.RemoveAt(i);
			}
		}

		// ---- Playing ----

		public bool Play() { return Play(PlayMode.StopSameLayer); }

		public bool Play(PlayMode mode) { return clip != null && Play(clip.name, mode); }

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		// Stops the other states of the layer (or all), and plays this one at full weight; a state
		// already playing goes on from its time.
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = Find(animation);
			if (s == null) return false;
			foreach (AnimationState other in States)
				if (other != s && (mode == PlayMode.StopAll || other.layer == s.layer)) StopState(other);
			StartState(s);
			s.weight = 1f;
			s.targetWeight = 1f;
			s.fadeSpeed = 0f;
			s.stopWhenFaded = false;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in States) StopState(s);
		}

		public void Stop(string name)
		{
			AnimationState s = Find(name);
			if (s != null) StopState(s);
		}

		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }

		// Fades this state's weight towards targetWeight; other states are left alone.
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = Find(animation);
			if (s == null) return;
			if (!s.playing) StartState(s);
			FadeTo(s, targetWeight, fadeLength, false);
		}

		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }

		// Fades this state in and the others of the layer (or all) out, stopping them when faded.
		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			AnimationState s = Find(animation);
			if (s == null) return;
			StartState(s);
			FadeTo(s, 1f, fadeLength, false);
			foreach (AnimationState other in States)
				if (other != s && other.playing && (mode == PlayMode.StopAll || other.layer == s.layer)) FadeTo(other, 0f, fadeLength, true);
		}

		internal void StartState(AnimationState s)
		{
			if (!s.playing)
			{
				s.playing = true;
				s.justStarted = true;
			}
			s.playOrder = ++playCounter;
		}

		// Stopping rewinds, as in the engine.
		void StopState(AnimationState s)
		{
			s.playing = false;
			s.time = 0f;
			s.weight = 0f;
			s.targetWeight = 0f;
			s.fadeSpeed = 0f;
			s.stopWhenFaded = false;
		}

		static void FadeTo(AnimationState s, float target, float fadeLength, bool stopWhenFaded)
		{
			s.targetWeight = target;
			s.stopWhenFaded = stopWhenFaded;
			if (fadeLength <= 0f)
			{
				s.weight = target;
				s.fadeSpeed = 0f;
				if (stopWhenFaded && target <= 0f) s.owner.StopState(s);
				return;
			}
			s.fadeSpeed = Mathf.Abs(target - s.weight) / fadeLength;
		}

		// ---- Sampling ----

		// Applies the curves of the playing states at their current times, now.
		public void Sample()
		{
			foreach (AnimationState s in States) s.sampleTime = SampleTime(s, s.time);
			ApplyCurves();
		}

		static float SampleTime(AnimationState s, float t)
		{
			float length = s.length;
			if (length <= 0f) return 0f;
			switch (s.EffectiveWrap)
			{
				case WrapMode.Loop: return Mathf.Repeat(t, length);
				case WrapMode.PingPong: return Mathf.PingPong(t, length);
				default: return Mathf.Clamp(t, 0f, length);
			}
		}

		void ApplyCurves()
		{
			List<AnimationState> order = new List<AnimationState>();
			foreach (AnimationState s in States)
				if (s.playing && s.weight > 0f && s.clip != null && s.clip.bindings.Count > 0) order.Add(s);
			order.Sort((a, b) =>
			{
				if (a.layer != b.layer) return a.layer.CompareTo(b.layer);
				if (a.weight != b.weight) return a.weight.CompareTo(b.weight);
				return a.playOrder.CompareTo(b.playOrder);
			});
			foreach (AnimationState s in order) AnimationSampler.Apply(this, s, s.sampleTime);
		}

		// ---- The frame update ----

		internal static void InternalUpdateAll(float deltaTime)
		{
			foreach (Animation a in liveAnimations.ToArray())
				if (a.registered && !a.destroyed) a.UpdateStates(deltaTime);
		}

		void UpdateStates(float dt)
		{
			List<AnimationEvent> fired = new List<AnimationEvent>();
			List<AnimationState> finished = new List<AnimationState>();
			foreach (AnimationState s in States.ToArray())
			{
				if (!s.playing) continue;
				if (s.fadeSpeed > 0f)
				{
					s.weight = Mathf.MoveTowards(s.weight, s.targetWeight, s.fadeSpeed * dt);
					if (s.weight == s.targetWeight)
					{
						s.fadeSpeed = 0f;
						if (s.stopWhenFaded && s.weight <= 0f)
						{
							StopState(s);
							continue;
						}
					}
				}

				float from = s.time, to = from + dt * s.speed, length = s.length;
				bool includeStart = s.justStarted;
				s.justStarted = false;
				WrapMode mode = s.EffectiveWrap;
				bool once = mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever;
				if (s.weight > 0f && s.clip != null) CollectEvents(s, from, to, includeStart, mode, fired);
				s.time = to;
				s.sampleTime = SampleTime(s, to);
				if (once && (length <= 0f || to >= length || (s.speed < 0f && to <= 0f))) finished.Add(s);
			}

			ApplyCurves();
			// Once: the state stops at the end and its time goes back to the start.
			foreach (AnimationState s in finished) StopState(s);

			foreach (AnimationEvent e in fired)
			{
				if (destroyed || gameObject == null) break;
				Fire(e);
			}
		}

		// Events whose time lies in (from, to] (or [from, to] on the first update after Play); loops
		// and ping-pong unroll over their cycles; negative speed runs the window backwards.
		static void CollectEvents(AnimationState s, float from, float to, bool includeStart, WrapMode mode, List<AnimationEvent> fired)
		{
			List<AnimationEvent> events = s.clip.EventList;
			if (events.Count == 0 || (from == to && !includeStart)) return;
			float length = s.length;
			bool cyclic = (mode == WrapMode.Loop || mode == WrapMode.PingPong) && length > 0f;
			float period = mode == WrapMode.PingPong ? 2f * length : length;
			float lo = Mathf.Min(from, to), hi = Mathf.Max(from, to);
			bool forward = to >= from;
			int firstCycle = cyclic ? Mathf.FloorToInt(lo / period) : 0;
			int lastCycle = cyclic ? Mathf.FloorToInt(hi / period) : 0;
			List<KeyValuePair<float, AnimationEvent>> found = new List<KeyValuePair<float, AnimationEvent>>();
			for (int c = firstCycle; c <= lastCycle; c++)
			{
				foreach (AnimationEvent e in events)
				{
					float t = cyclic ? c * period + e.time : e.time;
					Consider(t, e, from, to, forward, includeStart, found);
					if (mode == WrapMode.PingPong && cyclic && e.time < length) Consider(c * period + period - e.time, e, from, to, forward, includeStart, found);
				}
			}
			found.Sort((a, b) => forward ? a.Key.CompareTo(b.Key) : b.Key.CompareTo(a.Key));
			foreach (KeyValuePair<float, AnimationEvent> f in found) fired.Add(f.Value);
		}

		static void Consider(float t, AnimationEvent e, float from, float to, bool forward, bool includeStart, List<KeyValuePair<float, AnimationEvent>> found)
		{
			bool passed = forward ? (t > from || (includeStart && t == from)) && t <= to : (t < from || (includeStart && t == from)) && t >= to;
			if (passed) found.Add(new KeyValuePair<float, AnimationEvent>(t, e));
		}

		// Sends the event's function by name; its argument follows the receiving method's parameter
		// type, as the engine does (string, float, int, an Object, the AnimationEvent, or none).
		void Fire(AnimationEvent e)
		{
			if (string.IsNullOrEmpty(e.functionName)) return;
			bool found;
			Type parameter = AnimationSampler.EventParameter(gameObject, e.functionName, out found);
			if (!found || parameter == null) gameObject.SendMessage(e.functionName, e.messageOptions);
			else gameObject.SendMessage(e.functionName, AnimationSampler.EventArgument(e, parameter), e.messageOptions);
		}

		// ---- Life ----

		internal override void EngineEnable()
		{
			if (registered) return;
			registered = true;
			liveAnimations.Add(this);
			if (states == null) BuildStates();
			if (playAutomatically && clip != null && !IsPlaying(clip.name)) Play(clip.name);
		}

		internal override void EngineDisable()
		{
			if (!registered) return;
			registered = false;
			liveAnimations.Remove(this);
		}

		internal static void InternalReset()
		{
			liveAnimations.Clear();
			playCounter = 0;
		}
	}
}
