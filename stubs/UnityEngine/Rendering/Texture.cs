// Engine stand-in: Texture and Texture2D. A Texture2D keeps its pixels (8 bits per channel, rows from
// the bottom up as in the engine); EncodeToPNG writes a real PNG and LoadImage reads one back.
using System;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		int w;
		int h;
		TextureFormat textureFormat;
		Color32[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			name = string.Empty;
			textureFormat = format;
			Allocate(width, height);
		}

		void Allocate(int width, int height)
		{
			w = Math.Max(0, width);
			h = Math.Max(0, height);
			pixels = new Color32[w * h];
		}

		public override int width { get { return w; } set { throw new InvalidOperationException("Texture2D width is set by Resize."); } }
		public override int height { get { return h; } set { throw new InvalidOperationException("Texture2D height is set by Resize."); } }

		// 24-bit formats keep no alpha.
		Color32 Store(Color32 c)
		{
			if (textureFormat == TextureFormat.RGB24 || textureFormat == TextureFormat.RGB565) c.a = 255;
			return c;
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])pixels.Clone();
		}

		public void SetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length < pixels.Length)
				throw new ArgumentException("SetPixels32: the array is too small for the texture.");
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Store(colors[i]);
		}

		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			return Png.Encode(w, h, pixels);
		}

		// Replaces size and pixels with the PNG's; false (texture unchanged) when it cannot be read.
		public bool LoadImage(byte[] data)
		{
			return LoadImage(data, false);
		}

		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			int width, height;
			bool hasAlpha;
			Color32[] loaded = Png.Decode(data, out width, out height, out hasAlpha);
			if (loaded == null) return false;
			w = width;
			h = height;
			pixels = loaded;
			textureFormat = hasAlpha ? TextureFormat.ARGB32 : TextureFormat.RGB24;
			return true;
		}
	}
}
