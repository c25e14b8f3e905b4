// Engine stand-in: PlayerPrefs — string key/value pairs kept in a text file "PlayerPrefs.txt" in the save
// folder; read lazily (again when the save folder changes) and written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Hosting;

namespace UnityEngine {
	public static class PlayerPrefs {
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Engine.SaveFolder, FileName); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null || loadedFrom != Engine.SaveFolder) Load();
				return values;
			}
		}

		static void Load() {
			values = new Dictionary<string, string>();
			loadedFrom = Engine.SaveFolder;
			string path = FilePath;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8)) {
				string[] parts = line.Split('\t');
				if (parts.Length == 3 && parts[0] == "s") values[Unescape(parts[1])] = Unescape(parts[2]);
			}
		}

		static void Write() {
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in values)
				sb.Append("s\t").Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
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

		public static void SetString(string key, string value) {
			if (key == null) throw new ArgumentNullException("key");
			Values[key] = value ?? "";
			// Each SetString rewrites the whole file immediately, whereas Unity keeps changes in
			// memory and writes them to disk only on PlayerPrefs.Save or when the application
			// quits.
			Write();
		}

		public static string GetString(string key, string defaultValue) {
			string v;
			return key != null && Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		// Engine.Reset: forget the cache; the file is read again when next asked.
		internal static void Reset() {
			values = null;
			loadedFrom = null;
		}
	}
}
