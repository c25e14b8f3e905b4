// Engine stand-in: PlayerPrefs — typed key/value pairs kept in a text file "PlayerPrefs.txt" in the save
// folder; read lazily (again when the save folder changes) and written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.Hosting;

namespace UnityEngine {
	public static class PlayerPrefs {
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Engine.SaveFolder, FileName); } }

		static Dictionary<string, object> Values {
			get {
				if (values == null || loadedFrom != Engine.SaveFolder) Load();
				return values;
			}
		}

		static void Load() {
			values = new Dictionary<string, object>();
			loadedFrom = Engine.SaveFolder;
			string path = FilePath;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8)) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]);
				string text = Unescape(parts[2]);
				switch (parts[0]) {
					case "i": { int i; if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) values[key] = i; break; }
					case "f": { float f; if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) values[key] = f; break; }
					case "s": values[key] = text; break;
				}
			}
		}

		static void Write() {
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values) {
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
					: kv.Value is int ? ((int)kv.Value).ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
				sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			Directory.CreateDirectory(Engine.SaveFolder);
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				} else sb.Append(c);
			}
			return sb.ToString();
		}

		static void Set(string key, object value) {
			if (key == null) throw new ArgumentNullException("key");
			Values[key] = value;
			Write();
		}

		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) {
			object v;
			return key != null && Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			object v;
			return key != null && Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) {
			object v;
			return key != null && Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static bool HasKey(string key) { return key != null && Values.ContainsKey(key); }

		public static void DeleteKey(string key) {
			if (key != null && Values.Remove(key)) Write();
		}

		public static void DeleteAll() {
			Values.Clear();
			Write();
		}

		public static void Save() { if (values != null && loadedFrom == Engine.SaveFolder) Write(); }

		// Engine.Reset: forget the cache; the file is read again when next asked.
		internal static void Reset() {
			values = null;
			loadedFrom = null;
		}
	}
}
