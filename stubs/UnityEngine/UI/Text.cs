// Engine stand-in: UI Text and Font. Text holds its string and settings; with no glyphs, its
// preferred size is estimated: height = lines x (fontSize x lineSpacing), width = longest line x
// half the font size per character.
using System;

namespace UnityEngine
{
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }

	public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

	public class Font : Object
	{
		public int fontSize;
		public string[] fontNames = new string[0];

		public Font()
		{
			name = string.Empty;
		}

		public Font(string name)
		{
			this.name = name;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		string content = string.Empty;
		public Font font;
		public int fontSize = 14;
		public FontStyle fontStyle = FontStyle.Normal;
		public float lineSpacing = 1f;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public bool supportRichText = true;
		public bool resizeTextForBestFit;
		public HorizontalWrapMode horizontalOverflow = HorizontalWrapMode.Wrap;
		public VerticalWrapMode verticalOverflow = VerticalWrapMode.Truncate;

		public virtual string text
		{
			get { return content; }
			set { content = value ?? string.Empty; }
		}

		string[] Lines()
		{
			return content.Length == 0 ? new string[0] : content.Replace("\r\n", "\n").Split('\n');
		}

		public float lineHeight { get { return fontSize * lineSpacing; } }

		public float preferredHeight { get { return Lines().Length * lineHeight; } }

		public float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (string line in Lines()) longest = Math.Max(longest, line.Length);
				return longest * fontSize * 0.5f;
			}
		}

		public float minHeight { get { return 0f; } }

		public float minWidth { get { return 0f; } }
	}
}
