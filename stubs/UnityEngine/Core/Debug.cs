// Engine stand-in: Debug — log lines on stdout stamped with the unscaled game time: "[  12.35] message",
// warnings "WARNING: ", errors and exceptions "ERROR: "; each line is also raised on Engine.LogWritten and
// Application.logMessageReceived. Drawing calls do nothing.
using System;
using System.Globalization;
using UnityEngine.Hosting;

namespace UnityEngine {
	public static class Debug {

		internal static void Write(string prefix, string message, LogType type, string stackTrace) {
			string line = string.Format(CultureInfo.InvariantCulture, "[{0,7:F2}] {1}{2}", Time.unscaledTimeD, prefix, message);
			Console.Out.WriteLine(line);
			Engine.RaiseLog(line);
			try { Application.RaiseLog(message, stackTrace ?? "", type); } catch (Exception) { }
		}

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Write("", Text(message), LogType.Log, null); }
		public static void Log(object message, Object context) { Log(message); }

		public static void LogWarning(object message) { Write("WARNING: ", Text(message), LogType.Warning, null); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }

		public static void LogError(object message) { Write("ERROR: ", Text(message), LogType.Error, null); }
		public static void LogError(object message, Object context) { LogError(message); }

		public static void LogException(Exception exception) {
			if (exception == null) { LogError("Null exception"); return; }
			Write("ERROR: ", exception.ToString(), LogType.Exception, exception.StackTrace);
		}
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
	}
}
