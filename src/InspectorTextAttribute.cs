using UnityEngine;

/// <summary>
/// Shows the contents of a reference text file in place of the field, folded or open.
/// </summary>
public class InspectorTextAttribute : PropertyAttribute
{
	public readonly string file;
	public readonly bool startOpen;

	public InspectorTextAttribute(string file, bool startOpen)
	{
		this.file = file;
		this.startOpen = startOpen;
	}
}
