// Engine stand-in: scenes. Host-registered builders stand for the build settings (name + build index).
// A load asked for during a frame takes effect at its end: the old scene's objects go (not DontDestroyOnLoad
// ones, not assets), the builder runs with lifecycle held, then OnValidate/Awake/OnEnable run over what it built.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene {
		internal int handleValue;
		public string name { get { SceneManager.Entry e = SceneManager.EntryOf(handleValue); return e == null ? "" : e.name; } }
		public int buildIndex { get { SceneManager.Entry e = SceneManager.EntryOf(handleValue); return e == null ? -1 : e.buildIndex; } }
		public override bool Equals(object other) { return other is Scene && ((Scene)other).handleValue == handleValue; }
		public override int GetHashCode() { return handleValue; }
	}

	public static class SceneManager {
		internal sealed class Entry {
			internal string name;
			internal int buildIndex;
			internal Action build;
		}

		sealed class PendingLoad {
			internal Entry entry;
			internal LoadSceneMode mode;
		}

		static readonly Dictionary<string, Entry> byName = new Dictionary<string, Entry>();
		static readonly Dictionary<int, Entry> byIndex = new Dictionary<int, Entry>();
		static readonly Dictionary<int, Entry> loaded = new Dictionary<int, Entry>();
		static readonly List<PendingLoad> pending = new List<PendingLoad>();
		static int nextHandle;
		internal static int activeHandle;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		internal static void Register(string name, int buildIndex, Action build) {
			Entry e = new Entry();
			e.name = name;
			e.buildIndex = buildIndex;
			e.build = build;
			byName[name] = e;
			if (buildIndex >= 0) byIndex[buildIndex] = e;
		}

		internal static Entry EntryOf(int handle) {
			Entry e;
			return loaded.TryGetValue(handle, out e) ? e : null;
		}

		internal static Scene SceneByHandle(int handle) {
			Scene s = new Scene();
			s.handleValue = handle;
			return s;
		}

		public static Scene GetActiveScene() { return SceneByHandle(activeHandle); }

		public static void LoadScene(string sceneName) { Queue(Find(sceneName, -1), LoadSceneMode.Single); }
		public static void LoadScene(int sceneBuildIndex) { Queue(Find(null, sceneBuildIndex), LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(Find(sceneName, -1), mode); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Queue(Find(null, sceneBuildIndex), mode); }

		static Entry Find(string name, int index) {
			Entry e = null;
			// Only exact registered names match here, while Unity also accepts a scene's path in
			// place of its name.
			if (name != null) byName.TryGetValue(name, out e);
			else byIndex.TryGetValue(index, out e);
			if (e == null)
				Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
			return e;
		}

		static void Queue(Entry e, LoadSceneMode mode) {
			if (e == null) return;
			PendingLoad p = new PendingLoad();
			p.entry = e;
			p.mode = mode;
			pending.Add(p);
		}

		// End of frame: the loads asked for, in order.
		internal static void ProcessPendingLoads() {
			while (pending.Count > 0) {
				PendingLoad p = pending[0];
				pending.RemoveAt(0);
				LoadNow(p.entry, p.mode);
			}
		}

		// Host: loads now, outside a frame. False when no such scene is registered.
		internal static bool LoadNow(string name) {
			Entry e = Find(name, -1);
			if (e == null) return false;
			LoadNow(e, LoadSceneMode.Single);
			Runtime.Compact();
			return true;
		}

		static void LoadNow(Entry e, LoadSceneMode mode) {
			if (mode == LoadSceneMode.Single) {
				Runtime.UnloadSceneObjects();
				loaded.Clear();
			}
			int handle = ++nextHandle;
			loaded[handle] = e;
			if (mode == LoadSceneMode.Single) activeHandle = handle;
			Runtime.BeginBuild();
			try {
				if (e.build != null) e.build();
			} catch (Exception ex) {
				Debug.LogException(ex);
			} finally {
				Runtime.EndBuild();
			}
			if (mode == LoadSceneMode.Single) Time.levelLoadTimeD = Time.timeD;
			// Unity writes no console line when a scene loads, but this stub logs the name and
			// build index of each one.
			Debug.Log("Scene loaded: " + e.name + " (" + e.buildIndex + ")");
			Action<Scene, LoadSceneMode> handler = sceneLoaded;
			if (handler != null) {
				try { handler(SceneByHandle(handle), mode); } catch (Exception ex) { Debug.LogException(ex); }
			}
		}

		internal static void Reset() {
			byName.Clear();
			byIndex.Clear();
			loaded.Clear();
			pending.Clear();
			activeHandle = 0;
			sceneLoaded = null;
		}
	}
}
