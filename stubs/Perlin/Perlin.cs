// Replacement for Perlin: deterministic 2D gradient (Perlin-style) noise.
using System;

public static class Perlin
{
	// Largest magnitude 2D gradient noise with unit gradients can reach.
	const double MaxAmplitude = 0.70710678118654752;

	static readonly int[] perm = BuildPermutation();

	// Unit gradients in eight directions.
	static readonly double[] gradX = { 1, -1, 0, 0, 0.70710678118654752, -0.70710678118654752, 0.70710678118654752, -0.70710678118654752 };
	static readonly double[] gradY = { 0, 0, 1, -1, 0.70710678118654752, 0.70710678118654752, -0.70710678118654752, -0.70710678118654752 };

	// Noise in -1..1; 0 at every whole-number point, smooth in between, repeats every 256 units.
	public static float Noise(float x, float y)
	{
		double fx = Math.Floor(x);
		double fy = Math.Floor(y);
		int xi = (int)((long)fx & 255);
		int yi = (int)((long)fy & 255);
		double dx = x - fx;
		double dy = y - fy;

		double n00 = Corner(xi, yi, dx, dy);
		double n10 = Corner(xi + 1, yi, dx - 1, dy);
		double n01 = Corner(xi, yi + 1, dx, dy - 1);
		double n11 = Corner(xi + 1, yi + 1, dx - 1, dy - 1);

		double u = Fade(dx);
		double v = Fade(dy);
		double bottom = n00 + (n10 - n00) * u;
		double top = n01 + (n11 - n01) * u;
		double n = (bottom + (top - bottom) * v) / MaxAmplitude;
		return (float)Math.Max(-1.0, Math.Min(1.0, n));
	}

	// The same noise moved into 0..1.
	public static float NoiseNormalized(float x, float y)
	{
		return (Noise(x, y) + 1f) * 0.5f;
	}

	static double Corner(int xi, int yi, double dx, double dy)
	{
		int g = perm[perm[xi & 255] + (yi & 255)] & 7;
		return gradX[g] * dx + gradY[g] * dy;
	}

	// 6t^5 - 15t^4 + 10t^3: smooth, with flat first and second derivatives at 0 and 1.
	static double Fade(double t)
	{
		return t * t * t * (t * (t * 6 - 15) + 10);
	}

	// 0..255 shuffled by a fixed linear congruential generator, written twice over.
	static int[] BuildPermutation()
	{
		var p = new int[256];
		for (int i = 0; i < 256; i++) p[i] = i;
		uint state = 20240607u;
		for (int i = 255; i > 0; i--)
		{
			state = state * 1664525u + 1013904223u;
			int j = (int)((state >> 8) % (uint)(i + 1));
			int t = p[i];
			p[i] = p[j];
			p[j] = t;
		}
		var result = new int[512];
		for (int i = 0; i < 512; i++) result[i] = p[i & 255];
		return result;
	}
}
