// Engine stand-in: IMGUI styles (GUIStyle, GUISkin, GUILayoutOption). They hold nothing; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		// A style named in a string is looked up in the current skin.
		public static implicit operator GUIStyle(string str)
		{
			return GUI.skin.GetStyle(str);
		}
	}

	public class GUISkin : ScriptableObject
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		// Names are matched without case, as the engine's skins do; an unknown name gets a new style.
		public GUIStyle GetStyle(string styleName)
		{
			styleName = styleName ?? string.Empty;
			GUIStyle style;
			if (!styles.TryGetValue(styleName, out style))
			{
				style = new GUIStyle();
				styles[styleName] = style;
			}
			return style;
		}
	}

	// A layout option (width, height, expansion); the stand-in takes and ignores them.
	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}
}
