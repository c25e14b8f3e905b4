// Engine stand-in: RenderTexture (sizes, formats and a pool of temporaries), Graphics.Blit and
// QualitySettings. No pixels are rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RenderTextureFormat { ARGBHalf = 2, Default = 7 }

	public enum RenderTextureReadWrite { Default = 0 }

	public class RenderTexture : Texture
	{
		static readonly List<RenderTexture> pool = new List<RenderTexture>();

		public RenderTextureFormat format;
		public RenderTextureReadWrite readWrite;
		public int depth;
		public int antiAliasing = 1;

		public static RenderTexture active { get; set; }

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
			return true;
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
			// Unity frees pooled temporaries left unused for a few frames; this pool only empties
			// in InternalReset.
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
		/// <summary>
		/// Unity draws source into dest through the material; here dest is untouched.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}

	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
	}

	public static class StaticBatchingUtility
	{
		public static void Combine(GameObject staticBatchRoot)
		{
		}
	}
}
