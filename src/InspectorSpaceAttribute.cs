using UnityEngine;

/// <summary>
/// Leaves height pixels of space above a field.
/// </summary>
public class InspectorSpaceAttribute : PropertyAttribute
{
	public readonly int height;

	public InspectorSpaceAttribute(int height)
	{
		this.height = height;
	}
}
