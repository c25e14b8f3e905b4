// Engine stand-in: IMGUI styles and contents (GUIStyle, GUIStyleState, RectOffset, GUIContent,
// GUISkin, GUILayoutOption). They hold values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = new Color(0f, 0f, 0f, 1f);
	}

	public class RectOffset
	{
		public int left, right, top, bottom;

		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle = FontStyle.Normal;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public bool wordWrap;
		public bool richText = true;
		public bool stretchWidth = true;
		public bool stretchHeight;
		public float fixedWidth;
		public float fixedHeight;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();
		public RectOffset margin = new RectOffset();
		public RectOffset padding = new RectOffset();
		public RectOffset border = new RectOffset();

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			font = other.font;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			richText = other.richText;
			stretchWidth = other.stretchWidth;
			stretchHeight = other.stretchHeight;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
			hover = new GUIStyleState { background = other.hover.background, textColor = other.hover.textColor };
			active = new GUIStyleState { background = other.active.background, textColor = other.active.textColor };
			focused = new GUIStyleState { background = other.focused.background, textColor = other.focused.textColor };
			margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			border = new RectOffset(other.border.left, other.border.right, other.border.top, other.border.bottom);
		}

		public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }

		// A style named in a string is looked up in the current skin.
		public static implicit operator GUIStyle(string str)
		{
			return GUI.skin.GetStyle(str);
		}
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;
		public string tooltip = string.Empty;

		public static GUIContent none { get { return new GUIContent(); } }

		public GUIContent() { }
		public GUIContent(string text) { this.text = text ?? string.Empty; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text ?? string.Empty; this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text ?? string.Empty; this.tooltip = tooltip ?? string.Empty; }
		public GUIContent(string text, Texture image, string tooltip) { this.text = text ?? string.Empty; this.image = image; this.tooltip = tooltip ?? string.Empty; }
		public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
	}

	public class GUISkin : ScriptableObject
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
		public Font font;

		public GUIStyle box { get { return GetStyle("box"); } set { SetStyle("box", value); } }
		public GUIStyle label { get { return GetStyle("label"); } set { SetStyle("label", value); } }
		public GUIStyle button { get { return GetStyle("button"); } set { SetStyle("button", value); } }
		public GUIStyle toggle { get { return GetStyle("toggle"); } set { SetStyle("toggle", value); } }
		public GUIStyle textField { get { return GetStyle("textfield"); } set { SetStyle("textfield", value); } }
		public GUIStyle textArea { get { return GetStyle("textarea"); } set { SetStyle("textarea", value); } }
		public GUIStyle window { get { return GetStyle("window"); } set { SetStyle("window", value); } }
		public GUIStyle horizontalSlider { get { return GetStyle("horizontalslider"); } set { SetStyle("horizontalslider", value); } }
		public GUIStyle verticalSlider { get { return GetStyle("verticalslider"); } set { SetStyle("verticalslider", value); } }

		// Names are matched without case, as the engine's skins do; an unknown name gets a new style.
		public GUIStyle GetStyle(string styleName)
		{
			styleName = styleName ?? string.Empty;
			GUIStyle style;
			if (!styles.TryGetValue(styleName, out style))
			{
				style = new GUIStyle { name = styleName };
				styles[styleName] = style;
			}
			return style;
		}

		public GUIStyle FindStyle(string styleName)
		{
			GUIStyle style;
			return styles.TryGetValue(styleName ?? string.Empty, out style) ? style : null;
		}

		void SetStyle(string styleName, GUIStyle style)
		{
			styles[styleName] = style;
		}
	}

	// A layout option (width, height, expansion); the stand-in takes and ignores them.
	public sealed class GUILayoutOption
	{
		internal readonly string kind;
		internal readonly object value;

		internal GUILayoutOption(string kind, object value)
		{
			this.kind = kind;
			this.value = value;
		}
	}
}
