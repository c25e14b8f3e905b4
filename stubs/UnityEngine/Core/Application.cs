// Engine stand-in: Application (level, Quit, save path, log event), Screen (a fixed 1280x720 screen),
// Resources.UnloadUnusedAssets (a finished operation) and AsyncOperation.
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Hosting;

namespace UnityEngine {

	/// <summary>
	/// Unlike Unity, this stub's LogType has no Assert value (1 in Unity).
	/// </summary>
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public class AsyncOperation : YieldInstruction {
		bool done;
		public bool isDone { get { return done; } }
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

		/// <summary>
		/// These are fixed values here, unlike Unity, where they report whether the run is in the
		/// editor and in play mode.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string persistentDataPath { get { return Engine.SaveFolder; } }
		public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }

		public static void LoadLevel(int index) { SceneManager.LoadScene(index); }

		// Ends the run (Engine.QuitRequested); the host stops stepping.
		public static void Quit() {
			if (!Runtime.quitRequested) Debug.Log("Application.Quit");
			Runtime.quitRequested = true;
		}
	}

	public static class Screen {
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Resources {
		public static AsyncOperation UnloadUnusedAssets() {
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}
}
