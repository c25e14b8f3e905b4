// Replacement for Mathfx: easing and interpolation helpers on floats.
using System;

public static class Mathfx
{
	// Smoothstep of t: 3t² - 2t³ (0 at 0, 1 at 1, flat at both ends).
	public static float Hermite(float t)
	{
		return t * t * (3f - 2f * t);
	}

	// The (start, end, t) eases clamp t to 0..1 and return start at 0, end at 1.
	public static float EaseInSine(float start, float end, float t)
	{
		return Blend(start, end, 1.0 - Math.Cos(Clamp(t) * Math.PI / 2));
	}

	public static float EaseOutSine(float start, float end, float t)
	{
		return Blend(start, end, Math.Sin(Clamp(t) * Math.PI / 2));
	}

	public static float EaseOutExpo(float start, float end, float t)
	{
		double x = Clamp(t);
		return Blend(start, end, x >= 1 ? 1 : 1 - Math.Pow(2, -10 * x));
	}

	public static float EaseInOutExpo(float start, float end, float t)
	{
		double x = Clamp(t);
		double e;
		if (x <= 0) e = 0;
		else if (x >= 1) e = 1;
		else if (x < 0.5) e = Math.Pow(2, 20 * x - 10) / 2;
		else e = (2 - Math.Pow(2, 10 - 20 * x)) / 2;
		return Blend(start, end, e);
	}

	// Penner form: time, begin value, change in value, duration. Falls to the end value and
	// bounces three times, each bounce lower.
	public static float EaseOutBounce(float t, float b, float c, float d)
	{
		double x = d > 0 ? t / d : 1;
		if (x < 0) x = 0;
		if (x > 1) x = 1;
		const double k = 7.5625;
		double y;
		if (x < 1 / 2.75) y = k * x * x;
		else if (x < 2 / 2.75) { x -= 1.5 / 2.75; y = k * x * x + 0.75; }
		else if (x < 2.5 / 2.75) { x -= 2.25 / 2.75; y = k * x * x + 0.9375; }
		else { x -= 2.625 / 2.75; y = k * x * x + 0.984375; }
		return (float)(c * y + b);
	}

	// True when val is within range of about.
	public static bool Approx(float val, float about, float range)
	{
		return Math.Abs(val - about) < range;
	}

	static double Clamp(float t)
	{
		return t < 0f ? 0.0 : t > 1f ? 1.0 : t;
	}

	static float Blend(float start, float end, double e)
	{
		return (float)(start + (end - start) * e);
	}
}
