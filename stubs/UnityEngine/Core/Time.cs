// Engine stand-in: Time, read from the game clock. Each frame is 1/60 s of unscaled time; deltaTime is that
// times timeScale. Inside a fixed step deltaTime is fixedDeltaTime and time is fixedTime.
using System;

namespace UnityEngine {
	public static class Time {
		internal const double FrameSeconds = 1.0 / 60.0;

		internal static double timeD, fixedTimeD, unscaledTimeD, levelLoadTimeD;
		// Before the first frame (builders, Awake) deltaTime reads as one nominal frame.
		internal static float frameDeltaTime = (float)FrameSeconds, frameUnscaledDeltaTime = (float)FrameSeconds;
		internal static bool inFixedStep;
		internal static int frames;
		static float scale = 1f;
		static float fixedStep = 0.02f;

		public static float time { get { return (float)(inFixedStep ? fixedTimeD : timeD); } }
		public static float deltaTime { get { return inFixedStep ? fixedStep : frameDeltaTime; } }
		public static float unscaledTime { get { return (float)unscaledTimeD; } }
		public static float unscaledDeltaTime { get { return frameUnscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return (float)unscaledTimeD; } }
		public static float timeSinceLevelLoad { get { return (float)((inFixedStep ? fixedTimeD : timeD) - levelLoadTimeD); } }
		public static int frameCount { get { return frames; } }

		public static float fixedDeltaTime {
			get { return fixedStep; }
			set { fixedStep = Math.Max(value, 0.0001f); }
		}

		public static float timeScale {
			get { return scale; }
			set {
				if (value < 0f || float.IsNaN(value)) { Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); return; }
				scale = Math.Min(value, 100f);
			}
		}

		internal static void Reset() {
			timeD = fixedTimeD = unscaledTimeD = levelLoadTimeD = 0;
			frameDeltaTime = frameUnscaledDeltaTime = (float)FrameSeconds;
			inFixedStep = false;
			frames = 0;
			scale = 1f;
			fixedStep = 0.02f;
		}

		// Starts a frame: advances the unscaled and the scaled clock.
		internal static void AdvanceFrame() {
			frames++;
			frameUnscaledDeltaTime = (float)FrameSeconds;
			unscaledTimeD += FrameSeconds;
			double dt = FrameSeconds * scale;
			frameDeltaTime = (float)dt;
			timeD += dt;
		}
	}
}
