using System;

/// <summary>
/// A whole-number range from min to max, both ends included.
/// </summary>
[Serializable]
public class IntRange
{
	public int min;
	public int max;

	public IntRange()
	{
	}

	public IntRange(int min, int max)
	{
		this.min = min;
		this.max = max;
	}

	public bool Inclusive(int value)
	{
		return value >= min && value <= max;
	}
}
