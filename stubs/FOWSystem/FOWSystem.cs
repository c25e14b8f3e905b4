// Replacement for the fog-of-war system (FOWSystem): revealers light up a visibility buffer over a square of the
// XZ plane; what was ever visible stays explored, and mTexture1 holds the explored state as an image.
using System;
using System.Collections.Generic;
using UnityEngine;

// The fog covers worldSize x worldSize world units centred on this object's position, in
// textureSize x textureSize pixels. Each refresh clears the visible buffer and marks every pixel
// whose centre lies within an active revealer's radius (the larger of inner and outer);
// visible pixels become explored. Refreshes happen every updateFrequency seconds when a
// revealer changed, and at once when something is read while a revealer has changed.
// No line-of-sight tests are made: a revealer sees its whole circle.
public class FOWSystem : MonoSingleton<FOWSystem>
{
	public enum LOSChecks
	{
		NONE
	}

	// A source of sight. Any change to it marks the fog for a refresh.
	public class Revealer
	{
		bool mIsActive;
		Vector3 mPos;
		float mInner;
		float mOuter;
		LOSChecks mLos;
		int[] mCachedBuffer;

		// What cachedBuffer was computed for.
		internal Vector3 cachedPos;
		internal float cachedRadius;
		internal int cachedLayout;

		public bool isActive { get { return mIsActive; } set { mIsActive = value; revealersChanged = true; } }
		public Vector3 pos { get { return mPos; } set { mPos = value; revealersChanged = true; } }
		public float inner { get { return mInner; } set { mInner = value; revealersChanged = true; } }
		public float outer { get { return mOuter; } set { mOuter = value; revealersChanged = true; } }
		public LOSChecks los { get { return mLos; } set { mLos = value; revealersChanged = true; } }

		// The buffer pixels this revealer covers; set it to null to have it worked out again.
		public int[] cachedBuffer { get { return mCachedBuffer; } set { mCachedBuffer = value; revealersChanged = true; } }
	}

	static readonly List<Revealer> revealers = new List<Revealer>();
	static bool revealersChanged = true;

	public float worldSize = 64f;
	public int textureSize = 128;
	// Seconds between refreshes.
	public float updateFrequency = 0.1f;

	bool[] visible;
	bool[] explored;
	Texture2D exploredTexture;
	bool textureStale;
	int layout;
	Vector3 origin;
	float builtWorldSize;
	float nextUpdate;

	public static Revealer CreateRevealer()
	{
		var r = new Revealer();
		revealers.Add(r);
		revealersChanged = true;
		return r;
	}

	// The explored state: white where explored, black elsewhere; bottom row = lowest z.
	public Texture2D mTexture1
	{
		get
		{
			Prepare();
			if (textureStale) WriteTexture();
			return exploredTexture;
		}
	}

	public override void Init()
	{
		Prepare();
	}

	void Update()
	{
		if (Time.unscaledTime < nextUpdate) return;
		nextUpdate = Time.unscaledTime + updateFrequency;
		Prepare();
		if (textureStale) WriteTexture();
	}

	void OnDestroy()
	{
		// The revealers belong to the scene this fog was in.
		revealers.Clear();
		revealersChanged = true;
	}

	public bool IsVisible(Vector3 pos)
	{
		return IsVisible(pos, false);
	}

	// outside: the answer for a point outside the fog area.
	public bool IsVisible(Vector3 pos, bool outside)
	{
		Prepare();
		int i = PixelIndex(pos);
		return i < 0 ? outside : visible[i];
	}

	public bool IsExplored(Vector3 pos)
	{
		return IsExplored(pos, false);
	}

	public bool IsExplored(Vector3 pos, bool outside)
	{
		Prepare();
		int i = PixelIndex(pos);
		return i < 0 ? outside : explored[i];
	}

	// Restores the explored state from a PNG made from mTexture1 (any size: it is sampled).
	public void LoadFromBytes(byte[] png)
	{
		Prepare();
		var image = new Texture2D(2, 2);
		if (!image.LoadImage(png))
		{
			Debug.LogWarning("FOWSystem: the fog image could not be read");
			return;
		}
		Color32[] pixels = image.GetPixels32();
		int w = image.width;
		int h = image.height;
		int n = textureSize;
		for (int y = 0; y < n; y++)
		{
			int sy = Math.Min(h - 1, y * h / n);
			for (int x = 0; x < n; x++)
			{
				int sx = Math.Min(w - 1, x * w / n);
				explored[y * n + x] = pixels[sy * w + sx].r >= 128;
			}
		}
		// What is visible now stays explored.
		for (int i = 0; i < visible.Length; i++)
		{
			if (visible[i]) explored[i] = true;
		}
		WriteTexture();
	}

	// Makes the buffers (at first use, or when the size settings change; the area is centred on
	// where the object is then), and refreshes them when a revealer changed.
	void Prepare()
	{
		int size = Math.Max(1, textureSize);
		if (visible == null || visible.Length != size * size || builtWorldSize != worldSize)
		{
			textureSize = size;
			visible = new bool[size * size];
			explored = new bool[size * size];
			exploredTexture = new Texture2D(size, size);
			origin = transform.position;
			builtWorldSize = worldSize;
			layout++;
			revealersChanged = true;
			textureStale = true;
		}
		if (revealersChanged) Refresh();
	}

	void Refresh()
	{
		revealersChanged = false;
		Array.Clear(visible, 0, visible.Length);
		foreach (var r in revealers)
		{
			if (!r.isActive) continue;
			int[] covered = Covered(r);
			foreach (int i in covered)
			{
				visible[i] = true;
				if (!explored[i])
				{
					explored[i] = true;
					textureStale = true;
				}
			}
		}
		// Working out a cache above marks the revealers changed again; nothing really changed.
		revealersChanged = false;
	}

	int[] Covered(Revealer r)
	{
		float radius = Math.Max(r.inner, r.outer);
		if (r.cachedBuffer != null && r.cachedLayout == layout && r.cachedPos == r.pos && r.cachedRadius == radius)
			return r.cachedBuffer;

		var list = new List<int>();
		int n = textureSize;
		float pixel = worldSize / n;
		float left = origin.x - worldSize * 0.5f;
		float bottom = origin.z - worldSize * 0.5f;
		int x0 = Math.Max(0, (int)Math.Floor((r.pos.x - radius - left) / pixel));
		int x1 = Math.Min(n - 1, (int)Math.Floor((r.pos.x + radius - left) / pixel));
		int y0 = Math.Max(0, (int)Math.Floor((r.pos.z - radius - bottom) / pixel));
		int y1 = Math.Min(n - 1, (int)Math.Floor((r.pos.z + radius - bottom) / pixel));
		float r2 = radius * radius;
		for (int y = y0; y <= y1; y++)
		{
			float dz = bottom + (y + 0.5f) * pixel - r.pos.z;
			for (int x = x0; x <= x1; x++)
			{
				float dx = left + (x + 0.5f) * pixel - r.pos.x;
				if (dx * dx + dz * dz <= r2) list.Add(y * n + x);
			}
		}
		int[] covered = list.ToArray();
		r.cachedBuffer = covered;
		r.cachedPos = r.pos;
		r.cachedRadius = radius;
		r.cachedLayout = layout;
		return covered;
	}

	// -1 outside the fog area.
	int PixelIndex(Vector3 pos)
	{
		int n = textureSize;
		float pixel = worldSize / n;
		int x = (int)Math.Floor((pos.x - (origin.x - worldSize * 0.5f)) / pixel);
		int y = (int)Math.Floor((pos.z - (origin.z - worldSize * 0.5f)) / pixel);
		if (x < 0 || y < 0 || x >= n || y >= n) return -1;
		return y * n + x;
	}

	void WriteTexture()
	{
		var white = new Color32(255, 255, 255, 255);
		var black = new Color32(0, 0, 0, 255);
		var pixels = new Color32[explored.Length];
		for (int i = 0; i < pixels.Length; i++) pixels[i] = explored[i] ? white : black;
		exploredTexture.SetPixels32(pixels);
		exploredTexture.Apply();
		textureStale = false;
	}
}
