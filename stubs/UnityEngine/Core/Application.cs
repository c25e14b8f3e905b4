// Engine stand-in: Application (levels, Quit, paths, platform), Screen (a fixed 1280x720 screen), Resources
// (nothing to load; UnloadUnusedAssets is a finished operation) and AsyncOperation.
using System;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.Hosting;

namespace UnityEngine {
	public enum RuntimePlatform {
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public class AsyncOperation : YieldInstruction {
		bool done;
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		public event Action<AsyncOperation> completed;

		internal void Complete() {
			done = true;
			Action<AsyncOperation> handler = completed;
			if (handler != null) handler(this);
		}
	}

	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		internal static void RaiseLog(string condition, string stackTrace, LogType type) {
			LogCallback handler = logMessageReceived;
			if (handler != null) handler(condition, stackTrace, type);
		}

		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool isConsolePlatform { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string persistentDataPath { get { return Engine.SaveFolder; } }
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static string temporaryCachePath { get { return Path.Combine(Path.GetTempPath(), "engine-cache"); } }
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "5.6.0"; } }
		public static string productName { get { return "Game"; } }
		public static string companyName { get { return "Company"; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static bool isLoadingLevel { get { return false; } }
		public static int levelCount { get { return SceneManager.sceneCountInBuildSettings; } }
		public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }
		public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }

		public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
		public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
		public static void LoadLevelAdditive(int index) { SceneManager.LoadScene(index, LoadSceneMode.Additive); }
		public static void LoadLevelAdditive(string name) { SceneManager.LoadScene(name, LoadSceneMode.Additive); }
		public static AsyncOperation LoadLevelAsync(int index) { return SceneManager.LoadSceneAsync(index); }
		public static AsyncOperation LoadLevelAsync(string name) { return SceneManager.LoadSceneAsync(name); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return SceneManager.LoadSceneAsync(index, LoadSceneMode.Additive); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive); }

		// Ends the run (Engine.QuitRequested); the host stops stepping.
		public static void Quit() {
			if (!Runtime.quitRequested) Debug.Log("Application.Quit");
			Runtime.quitRequested = true;
		}

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	public struct Resolution {
		public int width;
		public int height;
		public int refreshRate;
	}

	public static class Screen {
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static float dpi { get { return 96f; } }
		public static bool fullScreen { get; set; }
		public static Resolution currentResolution { get { Resolution r; r.width = 1280; r.height = 720; r.refreshRate = 60; return r; } }
		public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }
		public static bool showCursor { get; set; } = true;
		public static int sleepTimeout { get; set; }
		public static void SetResolution(int width, int height, bool fullscreen) { fullScreen = fullscreen; }
	}

	public static class Resources {
		public static Object Load(string path) { return null; }
		public static Object Load(string path, Type systemTypeInstance) { return null; }
		public static T Load<T>(string path) where T : Object { return null; }
		public static Object[] LoadAll(string path) { return new Object[0]; }
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets() {
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}

		// Every object of the type, including inactive ones and assets.
		public static Object[] FindObjectsOfTypeAll(Type type) {
			System.Collections.Generic.List<Object> found = new System.Collections.Generic.List<Object>();
			foreach (GameObject go in Runtime.AllGameObjectsAndAssets()) {
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++) result[i] = found[i];
			return result;
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return (T[])FindObjectsOfTypeAll(typeof(T)); }
	}
}
