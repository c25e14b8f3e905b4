using UnityEngine;

/// <summary>
/// Shows an IntRange field as a two-ended slider between min and max.
/// </summary>
public class IntRangeAttribute : PropertyAttribute
{
	public readonly int min;
	public readonly int max;

	public IntRangeAttribute(int min, int max)
	{
		this.min = min;
		this.max = max;
	}
}
