// Engine stand-in: AnimationState, one clip's playback inside an Animation (time, speed, weight,
// layer, wrap mode). A removed state compares equal to null, as the engine's tracked references do.
using System.Collections.Generic;

namespace UnityEngine
{
	public class TrackedReference
	{
		internal virtual bool IsValid { get { return true; } }

		static bool IsNull(TrackedReference r) { return (object)r == null || !r.IsValid; }

		public static bool operator ==(TrackedReference x, TrackedReference y)
		{
			if (IsNull(x) || IsNull(y)) return IsNull(x) && IsNull(y);
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(TrackedReference x, TrackedReference y) { return !(x == y); }

		public static implicit operator bool(TrackedReference r) { return !IsNull(r); }

		public override bool Equals(object o) { return o is TrackedReference && this == (TrackedReference)o; }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
	}

	public class AnimationState : TrackedReference
	{
		public string name;
		public float time;
		public float speed = 1f;
		public float weight;
		public int layer;
		public WrapMode wrapMode;

		internal Animation owner;
		internal AnimationClip stateClip;
		internal bool removed;
		internal bool playing;
		internal bool justStarted;
		internal int playOrder;
		internal float targetWeight;
		internal float fadeSpeed;
		internal bool stopWhenFaded;
		internal float sampleTime;

		// What the clip's curve bindings point at below the owner (resolved on first use).
		internal List<ResolvedCurve> resolved;
		internal int resolvedVersion = -1;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			this.owner = owner;
			this.stateClip = clip;
			this.name = name;
			this.wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		internal override bool IsValid { get { return !removed; } }

		public AnimationClip clip { get { return stateClip; } }

		public float length { get { return stateClip != null ? stateClip.length : 0f; } }

		public float normalizedTime
		{
			get { float l = length; return l > 0f ? time / l : 0f; }
			set { time = value * length; }
		}

		// The wrap mode in force: the state's, else the Animation's, else the clip's, else Once.
		internal WrapMode EffectiveWrap
		{
			get
			{
				if (wrapMode != WrapMode.Default) return wrapMode;
				if (owner != null && owner.wrapMode != WrapMode.Default) return owner.wrapMode;
				if (stateClip != null && stateClip.wrapMode != WrapMode.Default) return stateClip.wrapMode;
				return WrapMode.Once;
			}
		}

		internal void SetClip(AnimationClip clip)
		{
			stateClip = clip;
			resolved = null;
			resolvedVersion = -1;
		}
	}
}
