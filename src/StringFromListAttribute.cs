using UnityEngine;

/// <summary>
/// Edits a string field as a choice among the entries of the named list.
/// </summary>
public class StringFromListAttribute : PropertyAttribute
{
	public readonly string listName;

	public StringFromListAttribute(string listName)
	{
		this.listName = listName;
	}
}
