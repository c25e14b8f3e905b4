// Engine stand-in: immediate-mode GUI (GUI). Nothing is drawn; controls return their values, and a
// button returns true once when the host clicks its label (through the core's click queue) while
// GUI.enabled.
namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin currentSkin;

		public static bool enabled = true;
		public static bool changed;
		public static Color color = new Color(1f, 1f, 1f, 1f);
		public static Color backgroundColor = new Color(1f, 1f, 1f, 1f);
		public static Color contentColor = new Color(1f, 1f, 1f, 1f);
		public static int depth;
		public static string tooltip = string.Empty;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static GUISkin skin
		{
			get
			{
				if (currentSkin == null) currentSkin = new GUISkin();
				return currentSkin;
			}
			set { currentSkin = value; }
		}

		// Clicks are consumed only by enabled controls.
		internal static bool Clicked(string label)
		{
			return enabled && UnityEngine.Hosting.Engine.InternalConsumeClick(label ?? string.Empty);
		}

		internal static string Text(GUIContent content)
		{
			return content == null ? string.Empty : content.text;
		}

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, GUIContent content) { }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { }
		public static void Label(Rect position, Texture image) { }

		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, GUIContent content) { }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { }

		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }

		public static bool Button(Rect position, string text) { return Clicked(text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(text); }
		public static bool Button(Rect position, GUIContent content) { return Clicked(Text(content)); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Clicked(Text(content)); }

		public static bool RepeatButton(Rect position, string text) { return Clicked(text); }

		public static bool Toggle(Rect position, bool value, string text) { return Clicked(text) ? !value : value; }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Clicked(text) ? !value : value; }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return Clicked(Text(content)) ? !value : value; }

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return value; }

		public static string TextField(Rect position, string text) { return text; }
		public static string TextField(Rect position, string text, int maxLength) { return text; }
		public static string TextField(Rect position, string text, GUIStyle style) { return text; }
		public static string TextArea(Rect position, string text) { return text; }

		// The window's contents run at once (inside the caller's OnGUI, as the engine does).
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			if (func != null) func(id);
			return clientRect;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			return Window(id, clientRect, func, text);
		}

		public static void DragWindow() { }
		public static void DragWindow(Rect position) { }
		public static void BeginGroup(Rect position) { }
		public static void BeginGroup(Rect position, GUIStyle style) { }
		public static void EndGroup() { }
		public static void FocusControl(string name) { }
		public static void SetNextControlName(string name) { }

		// Called by the core before each OnGUI (as the engine starts each GUI pass afresh).
		internal static void InternalBeginGUI()
		{
			enabled = true;
			changed = false;
			color = new Color(1f, 1f, 1f, 1f);
			backgroundColor = new Color(1f, 1f, 1f, 1f);
			contentColor = new Color(1f, 1f, 1f, 1f);
			depth = 0;
			matrix = Matrix4x4.identity;
		}

		// Engine.Reset (tests).
		internal static void InternalReset()
		{
			InternalBeginGUI();
			currentSkin = null;
		}
	}

	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }
}
