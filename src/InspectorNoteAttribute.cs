using UnityEngine;

/// <summary>
/// Draws a header with an optional note above a field; the field itself (a bool) is not shown.
/// </summary>
public class InspectorNoteAttribute : PropertyAttribute
{
	public readonly string header;
	public readonly string text;

	public InspectorNoteAttribute(string header, string text = "")
	{
		this.header = header;
		this.text = text;
	}
}
