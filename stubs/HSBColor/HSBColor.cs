// Replacement for HSBColor: a colour as hue, saturation, brightness and alpha (each 0..1), converted from and to RGB.
using System;
using UnityEngine;

[Serializable]
public struct HSBColor
{
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b, float a = 1f)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	public HSBColor(Color color)
	{
		this = FromColor(color);
	}

	public static HSBColor FromColor(Color color)
	{
		float r = color.r;
		float g = color.g;
		float bl = color.b;
		float max = Math.Max(r, Math.Max(g, bl));
		float min = Math.Min(r, Math.Min(g, bl));
		float delta = max - min;

		float hue = 0f;
		if (delta > 0f)
		{
			if (max == r) hue = (g - bl) / delta;
			else if (max == g) hue = 2f + (bl - r) / delta;
			else hue = 4f + (r - g) / delta;
			hue /= 6f;
			if (hue < 0f) hue += 1f;
		}
		float saturation = max > 0f ? delta / max : 0f;
		return new HSBColor(hue, saturation, max, color.a);
	}

	public static Color ToColor(HSBColor hsb)
	{
		float v = hsb.b;
		float sat = Math.Max(0f, Math.Min(1f, hsb.s));
		if (sat <= 0f) return new Color(v, v, v, hsb.a);

		// Hue wraps round: 1.25 is the same as 0.25.
		float hue = hsb.h - (float)Math.Floor(hsb.h);
		float sector = hue * 6f;
		int i = (int)Math.Floor(sector) % 6;
		float f = sector - (float)Math.Floor(sector);
		float p = v * (1f - sat);
		float q = v * (1f - sat * f);
		float t = v * (1f - sat * (1f - f));
		switch (i)
		{
			case 0: return new Color(v, t, p, hsb.a);
			case 1: return new Color(q, v, p, hsb.a);
			case 2: return new Color(p, v, t, hsb.a);
			case 3: return new Color(p, q, v, hsb.a);
			case 4: return new Color(t, p, v, hsb.a);
			default: return new Color(v, p, q, hsb.a);
		}
	}

	public Color ToColor()
	{
		return ToColor(this);
	}
}
