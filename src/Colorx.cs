using UnityEngine;

/// <summary>
/// Colours the engine does not name, and colour comparison.
/// </summary>
public static class Colorx
{
	public static readonly Color orange = new Color(1.0f, 0.5f, 0.0f, 1.0f);
	public static readonly Color purple = new Color(0.5f, 0.0f, 0.5f, 1.0f);
	public static readonly Color brown = new Color(0.6f, 0.3f, 0.1f, 1.0f);

	/// <summary>
	/// True when every channel, alpha included, is approximately equal.
	/// </summary>
	public static bool Approximately(Color a, Color b)
	{
		return Mathf.Approximately(a.r, b.r) && Mathf.Approximately(a.g, b.g) && Mathf.Approximately(a.b, b.b) && Mathf.Approximately(a.a, b.a);
	}
}
