// Engine stand-in: RenderTexture (sizes, formats and a pool of temporaries), Graphics.Blit and
// QualitySettings. No pixels are rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RenderTextureFormat
	{
		ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7,
		ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16
	}

	public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }

	public class RenderTexture : Texture
	{
		static readonly List<RenderTexture> pool = new List<RenderTexture>();

		public RenderTextureFormat format;
		public RenderTextureReadWrite readWrite;
		public int depth;
		public int antiAliasing = 1;
		bool created;

		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default, RenderTextureReadWrite.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth, format, RenderTextureReadWrite.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
		{
			name = string.Empty;
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
			this.readWrite = readWrite;
		}

		public bool Create()
		{
			created = true;
			return true;
		}

		public void Release()
		{
			created = false;
		}

		public bool IsCreated()
		{
			return created;
		}

		public void DiscardContents()
		{
		}

		// A released temporary of the same description is handed out again.
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default,
			RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default, int antiAliasing = 1)
		{
			for (int i = 0; i < pool.Count; i++)
			{
				RenderTexture t = pool[i];
				if (t != null && t.width == width && t.height == height && t.depth == depthBuffer && t.format == format
					&& t.readWrite == readWrite && t.antiAliasing == antiAliasing)
				{
					pool.RemoveAt(i);
					return t;
				}
			}
			RenderTexture texture = new RenderTexture(width, height, depthBuffer, format, readWrite);
			texture.antiAliasing = antiAliasing;
			texture.name = "TempBuffer " + width + "x" + height;
			texture.Create();
			return texture;
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp == null || pool.Contains(temp)) return;
			pool.Add(temp);
		}

		// Engine.Reset (tests).
		internal static void InternalReset()
		{
			pool.Clear();
			active = null;
		}
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
		{
		}

		public static void Blit(Texture source, Material mat)
		{
		}
	}

	public static class QualitySettings
	{
		static int level = 3;

		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; }
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index)
		{
			level = index;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = index;
		}
	}

	public static class StaticBatchingUtility
	{
		public static void Combine(GameObject staticBatchRoot)
		{
		}

		public static void Combine(GameObject[] gos, GameObject staticBatchRoot)
		{
		}
	}
}
