// Engine stand-in: UI Image and RawImage hold their sprite or texture and fill settings.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
		public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }

		public Sprite sprite;
		public Type type = Type.Simple;
		public FillMethod fillMethod = FillMethod.Radial360;
		public bool fillClockwise = true;
		public int fillOrigin;
		public bool fillCenter = true;
		public bool preserveAspect;
		float fill = 1f;
		Sprite overrideSpriteValue;

		public Sprite overrideSprite
		{
			get { return overrideSpriteValue != null ? overrideSpriteValue : sprite; }
			set { overrideSpriteValue = value; }
		}

		public float fillAmount
		{
			get { return fill; }
			set { fill = value < 0f ? 0f : (value > 1f ? 1f : value); }
		}

		public override Texture mainTexture { get { return overrideSprite != null ? overrideSprite.texture : null; } }

		// The rect takes the sprite's pixel size.
		public override void SetNativeSize()
		{
			Sprite s = overrideSprite;
			RectTransform rt = rectTransform;
			if (s == null || rt == null) return;
			rt.sizeDelta = new Vector2(s.rect.width, s.rect.height);
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

		public override Texture mainTexture { get { return texture; } }
	}
}
