// Engine stand-in: Texture and Texture2D. A Texture2D keeps its pixels (8 bits per channel, rows from
// the bottom up as in the engine); EncodeToPNG writes a real PNG and LoadImage reads one back.
using System;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12,
		RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20, R8 = 63
	}

	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

	public class Texture : Object
	{
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
		public FilterMode filterMode = FilterMode.Bilinear;
		public int anisoLevel = 1;
		public float mipMapBias;

		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		int w;
		int h;
		TextureFormat textureFormat;
		bool mipmaps;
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
			mipmaps = mipmap;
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
		public TextureFormat format { get { return textureFormat; } }
		public int mipmapCount { get { return mipmaps ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(w, h)), 2)) : 1; } }

		// 24-bit formats keep no alpha.
		Color32 Store(Color32 c)
		{
			if (textureFormat == TextureFormat.RGB24 || textureFormat == TextureFormat.RGB565) c.a = 255;
			return c;
		}

		int Index(int x, int y)
		{
			if (wrapMode == TextureWrapMode.Repeat)
			{
				x = ((x % w) + w) % w;
				y = ((y % h) + h) % h;
			}
			else
			{
				x = Math.Min(Math.Max(x, 0), w - 1);
				y = Math.Min(Math.Max(y, 0), h - 1);
			}
			return y * w + x;
		}

		public Color GetPixel(int x, int y)
		{
			if (w == 0 || h == 0) return new Color(0f, 0f, 0f, 0f);
			return pixels[Index(x, y)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= w || y >= h) return;
			pixels[y * w + x] = Store(color);
		}

		public Color GetPixelBilinear(float u, float v)
		{
			if (w == 0 || h == 0) return new Color(0f, 0f, 0f, 0f);
			float fx = u * w - 0.5f;
			float fy = v * h - 0.5f;
			int x0 = (int)Math.Floor(fx);
			int y0 = (int)Math.Floor(fy);
			float tx = fx - x0;
			float ty = fy - y0;
			Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Color.Lerp(bottom, top, ty);
		}

		public Color[] GetPixels()
		{
			return GetPixels(0, 0, w, h);
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					result[j * blockWidth + i] = pixels[(y + j) * w + x + i];
			return result;
		}

		public void SetPixels(Color[] colors)
		{
			SetPixels(0, 0, w, h, colors);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null || colors.Length < blockWidth * blockHeight)
				throw new ArgumentException("SetPixels: the array is too small for the block.");
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					pixels[(y + j) * w + x + i] = Store(colors[j * blockWidth + i]);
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

		public void Apply(bool updateMipmaps)
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		// As the engine: the contents are undefined after a resize (here: cleared).
		public bool Resize(int width, int height)
		{
			Allocate(width, height);
			return true;
		}

		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			textureFormat = format;
			mipmaps = hasMipMap;
			Allocate(width, height);
			return true;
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
