// Engine stand-in: Input driven by the host's input script: keys and mouse buttons by Unity key name,
// mouse position in pixels (y from the bottom of the 1280x720 screen), and UI clicks. Events apply at the
// start of the first frame whose unscaled time reaches their time. GetKeyDown/Up are true during the frame
// the event applied and, inside FixedUpdate, in exactly one fixed step: the first one run at or after it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace UnityEngine {
	public static class Input {
		sealed class InputEvent {
			internal double time;
			internal string kind;     // "key", "mouse", "click"
			internal string name;
			internal bool down;
			internal float x, y;
		}

		static readonly List<InputEvent> events = new List<InputEvent>();
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly Dictionary<string, int> downFrame = new Dictionary<string, int>();
		static readonly Dictionary<string, int> upFrame = new Dictionary<string, int>();
		static readonly Dictionary<string, int> downStep = new Dictionary<string, int>();
		static readonly Dictionary<string, int> upStep = new Dictionary<string, int>();
		static readonly List<string> pendingStepDown = new List<string>();
		static readonly List<string> pendingStepUp = new List<string>();
		static List<string> tapUps = new List<string>();
		static readonly List<string> guiClicks = new List<string>();
		static int fixedStep;
		static Vector3 mouse;

		// ---- the script API (Engine uses these) ----

		static readonly Regex keyLine = new Regex(@"^(\S+)\s+key\s+(down|up|tap)\s+(.+)$", RegexOptions.IgnoreCase);
		static readonly Regex mouseLine = new Regex(@"^(\S+)\s+mouse\s+(\S+)\s+(\S+)$", RegexOptions.IgnoreCase);
		static readonly Regex buttonLine = new Regex(@"^(\S+)\s+mousebutton\s+(down|up)\s+(\d+)$", RegexOptions.IgnoreCase);
		static readonly Regex clickLine = new Regex(@"^(\S+)\s+click\s+(.+)$", RegexOptions.IgnoreCase);

		static double Number(string s) { return double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture); }

		// One script line; false (and a warning) when it cannot be read. Blank lines and '#' comments are fine.
		internal static bool AddLine(string line) {
			string text = line == null ? "" : line.Trim();
			if (text.Length == 0 || text.StartsWith("#")) return true;
			try {
				Match m = keyLine.Match(text);
				if (m.Success) {
					string action = m.Groups[2].Value.ToLowerInvariant();
					string key = Normalize(m.Groups[3].Value);
					double t = Number(m.Groups[1].Value);
					if (action == "tap") Queue(t, "tap", key, true, 0f, 0f);
					else Queue(t, "key", key, action == "down", 0f, 0f);
					return true;
				}
				m = buttonLine.Match(text);
				if (m.Success) {
					Queue(Number(m.Groups[1].Value), "key", "mouse " + m.Groups[3].Value, m.Groups[2].Value.ToLowerInvariant() == "down", 0f, 0f);
					return true;
				}
				m = mouseLine.Match(text);
				if (m.Success) {
					Queue(Number(m.Groups[1].Value), "mouse", null, false, (float)Number(m.Groups[2].Value), (float)Number(m.Groups[3].Value));
					return true;
				}
				m = clickLine.Match(text);
				if (m.Success) {
					Queue(Number(m.Groups[1].Value), "click", m.Groups[2].Value.Trim(), false, 0f, 0f);
					return true;
				}
			} catch (FormatException) { }
			Debug.LogWarning("Input: cannot read line '" + text + "'");
			return false;
		}

		internal static void LoadScript(string path) {
			foreach (string line in File.ReadAllLines(path)) AddLine(line);
		}

		// Events for "now" (from the host API): they apply at the start of the next frame.
		internal static void QueueNow(string kind, string name, bool down, float x, float y) {
			Queue(Time.unscaledTimeD, kind, kind == "key" ? Normalize(name) : name, down, x, y);
		}

		static void Queue(double time, string kind, string name, bool down, float x, float y) {
			InputEvent e = new InputEvent();
			e.time = time;
			e.kind = kind;
			e.name = name;
			e.down = down;
			e.x = x;
			e.y = y;
			int i = events.Count;
			while (i > 0 && events[i - 1].time > time) i--;
			events.Insert(i, e);
		}

		static string Normalize(string name) { return name == null ? "" : name.Trim().ToLowerInvariant(); }

		// ---- frame hooks (Runtime) ----

		internal static void BeginFrame() {
			List<string> ups = tapUps;
			tapUps = new List<string>();
			foreach (string key in ups) SetKey(key, false);
			while (events.Count > 0 && events[0].time <= Time.unscaledTimeD + 1e-9) {
				InputEvent e = events[0];
				events.RemoveAt(0);
				switch (e.kind) {
					case "key": SetKey(e.name, e.down); break;
					case "tap": SetKey(e.name, true); tapUps.Add(e.name); break;
					case "mouse": mouse = new Vector3(e.x, e.y, 0f); break;
					case "click": Click(e.name); break;
				}
			}
		}

		static void SetKey(string key, bool down) {
			if (down) {
				if (!held.Add(key)) return;
				downFrame[key] = Time.frameCount;
				pendingStepDown.Add(key);
			} else {
				if (!held.Remove(key)) return;
				upFrame[key] = Time.frameCount;
				pendingStepUp.Add(key);
			}
		}

		static void Click(string name) {
			bool taken;
			try {
				taken = UnityEngine.UI.Button.InternalClick(name);
			} catch (Exception e) {
				Debug.LogException(e);
				taken = true;
			}
			if (!taken) guiClicks.Add(name);
		}

		internal static void BeginFixedStep() {
			fixedStep++;
			foreach (string key in pendingStepDown) downStep[key] = fixedStep;
			foreach (string key in pendingStepUp) upStep[key] = fixedStep;
			pendingStepDown.Clear();
			pendingStepUp.Clear();
		}

		// GUILayout.Button(label): true once for a click left for the IMGUI this frame.
		internal static bool ConsumeClick(string label) { return guiClicks.Remove(label); }

		internal static void EndFrameClicks() {
			foreach (string name in guiClicks) Debug.LogWarning("Click '" + name + "': no active Button or GUILayout button of that name");
			guiClicks.Clear();
		}

		internal static void Reset() {
			events.Clear();
			held.Clear();
			downFrame.Clear();
			upFrame.Clear();
			downStep.Clear();
			upStep.Clear();
			pendingStepDown.Clear();
			pendingStepUp.Clear();
			tapUps.Clear();
			guiClicks.Clear();
			fixedStep = 0;
			mouse = Vector3.zero;
		}

		// ---- the public API ----

		static bool Pressed(Dictionary<string, int> frameMap, Dictionary<string, int> stepMap, string key) {
			int n;
			if (Time.inFixedStep) return stepMap.TryGetValue(key, out n) && n == fixedStep;
			return frameMap.TryGetValue(key, out n) && n == Time.frameCount;
		}

		public static bool GetKey(string name) { return held.Contains(Normalize(name)); }
		public static bool GetKeyDown(string name) { return Pressed(downFrame, downStep, Normalize(name)); }
		public static bool GetKeyUp(string name) { return Pressed(upFrame, upStep, Normalize(name)); }
		public static bool GetKey(KeyCode key) { return held.Contains(KeyNames.Of(key)); }
		public static bool GetKeyDown(KeyCode key) { return Pressed(downFrame, downStep, KeyNames.Of(key)); }

		public static bool GetMouseButton(int button) { return held.Contains("mouse " + button); }

		public static Vector3 mousePosition { get { return mouse; } }
		public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
	}
}
