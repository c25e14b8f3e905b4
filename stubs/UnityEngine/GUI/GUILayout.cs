// Engine stand-in: GUILayout. Layout groups and options are taken and ignored; controls return their
// values, and a button returns true once when the host clicks its label (see GUI).
namespace UnityEngine
{
	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Label(Texture image, params GUILayoutOption[] options) { }

		public static void Box(string text, params GUILayoutOption[] options) { }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Box(GUIContent content, params GUILayoutOption[] options) { }
		public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { }

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(text); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Clicked(GUI.Text(content)); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(GUI.Text(content)); }

		public static bool RepeatButton(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Clicked(text) ? !value : value; }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(text) ? !value : value; }
		public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return GUI.Clicked(GUI.Text(content)) ? !value : value; }

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
		public static float VerticalSlider(float value, float topValue, float bottomValue, params GUILayoutOption[] options) { return value; }

		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return text; }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return text; }
		public static string TextArea(string text, params GUILayoutOption[] options) { return text; }

		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }

		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }

		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, string text) { }
		public static void BeginArea(Rect screenRect, GUIStyle style) { }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { }
		public static void BeginArea(Rect screenRect, GUIContent content, GUIStyle style) { }
		public static void EndArea() { }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			return GUI.Window(id, screenRect, func, text);
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption("MaxWidth", maxWidth); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption("MinHeight", minHeight); }
		public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption("MaxHeight", maxHeight); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption("ExpandHeight", expand); }
	}
}
