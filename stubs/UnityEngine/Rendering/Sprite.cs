// Engine stand-in: Sprite, a named region of a texture (nothing reads the region back).
namespace UnityEngine
{
	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite sprite = new Sprite();
			sprite.name = string.Empty;
			return sprite;
		}
	}
}
