// Engine stand-in: Sprite, a named region of a texture.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		// Pivot is given in 0..1 of the rect, as the engine takes it; the stored pivot is in pixels.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite sprite = new Sprite();
			sprite.name = string.Empty;
			sprite.texture = texture;
			sprite.rect = rect;
			sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			sprite.pixelsPerUnit = pixelsPerUnit;
			return sprite;
		}

		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
				Vector3 center = new Vector3((rect.width * 0.5f - pivot.x) / pixelsPerUnit, (rect.height * 0.5f - pivot.y) / pixelsPerUnit, 0f);
				return new Bounds(center, size);
			}
		}
	}
}
