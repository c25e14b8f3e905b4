// Engine stand-in: UnityEngine.Hosting.Engine — the host-only API used by host/ and tests/: register scenes,
// set the save folder and input, build prefab assets, load the first scene, step the frame loop, reset.
using System;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.Hosting {
	public static class Engine {
		static string saveFolder = Path.GetFullPath("save");

		// What host/ would have in the build settings: the scene's name, build index and its builder.
		public static void RegisterScene(string name, int buildIndex, Action build) { SceneManager.Register(name, buildIndex, build); }

		// Application.persistentDataPath (absolute); PlayerPrefs live there too.
		public static string SaveFolder {
			get { return saveFolder; }
			set { saveFolder = Path.GetFullPath(string.IsNullOrEmpty(value) ? "save" : value); }
		}

		public static void LoadInputScript(string path) { Input.LoadScript(path); }
		public static void AddInput(string line) { Input.AddLine(line); }

		// These act at the start of the next frame.
		public static void Click(string name) { Input.QueueNow("click", name, false, 0f, 0f); }
		public static void KeyDown(string key) { Input.QueueNow("key", key, true, 0f, 0f); }
		public static void KeyUp(string key) { Input.QueueNow("key", key, false, 0f, 0f); }
		public static void SetMouse(float x, float y) { Input.QueueNow("mouse", null, false, x, y); }
		public static void MouseButton(int n, bool down) { Input.QueueNow("key", "mouse " + n, down, 0f, 0f); }

		// GUILayout.Button(label) asks whether a scripted click is waiting for that label (true once).
		internal static bool InternalConsumeClick(string label) { return Input.ConsumeClick(label); }

		public static void SetLayerName(int layer, string name) { LayerMask.layerNames[layer] = name; }

		// Objects made inside the scope are prefab assets: no lifecycle calls, not found by Find*, they outlive
		// scene loads; when the scope ends OnValidate runs on their components.
		public static IDisposable Assets() {
			Runtime.BeginAssets();
			return new AssetScope();
		}

		sealed class AssetScope : IDisposable {
			bool closed;
			public void Dispose() {
				if (closed) return;
				closed = true;
				Runtime.EndAssets();
			}
		}

		// The first scene: loads now (builder, then OnValidate/Awake/OnEnable of what it built).
		public static void LoadScene(string name) { SceneManager.LoadNow(name); }

		public static void Step(int frames = 1) {
			for (int i = 0; i < frames; i++) Runtime.Frame();
		}

		// Runs frames until that much unscaled game time has passed (60 frames a second) or Application.Quit.
		public static void Run(float seconds) {
			int frames = (int)Math.Round(seconds / Time.FrameSeconds);
			for (int i = 0; i < frames && !Runtime.quitRequested; i++) Runtime.Frame();
		}

		public static event Action<string> LogWritten;

		internal static void RaiseLog(string line) {
			Action<string> handler = LogWritten;
			if (handler != null) handler(line);
		}

		public static int Seed { set { Random.InitState(value); } }

		// For tests: destroys everything and resets the static engine state; other engine parts reset theirs
		// through an `internal static void InternalReset()` method, called here on every type that has one.
		public static void Reset() {
			Runtime.Reset();
			SceneManager.Reset();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			for (int i = 0; i < 32; i++) LayerMask.layerNames[i] = "";
			LayerMask.layerNames[0] = "Default";
			LayerMask.layerNames[1] = "TransparentFX";
			LayerMask.layerNames[2] = "Ignore Raycast";
			LayerMask.layerNames[4] = "Water";
			LayerMask.layerNames[5] = "UI";
			foreach (Type t in typeof(Engine).Assembly.GetTypes()) {
				MethodInfo reset = t.GetMethod("InternalReset", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (reset == null || t.IsGenericTypeDefinition) continue;
				try { reset.Invoke(null, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
		}
	}
}
