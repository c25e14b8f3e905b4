// Engine stand-in: GUILayout. Layout groups and options are taken and ignored; controls return their
// values, and a button returns true once when the host clicks its label (see GUI).
namespace UnityEngine
{
	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }

		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }

		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { }
		public static void EndArea() { }

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
	}
}
