// Engine stand-in: UI Text holds its string and settings; with no glyphs, its preferred height is
// estimated: lines x (fontSize x lineSpacing).
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		string content = string.Empty;
		public int fontSize = 14;
		public float lineSpacing = 1f;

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
	}
}
