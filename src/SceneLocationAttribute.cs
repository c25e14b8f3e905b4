using UnityEngine;

/// <summary>
/// Edits a string field as a choice among the scenes in the named scene folder.
/// </summary>
public class SceneLocationAttribute : PropertyAttribute
{
	public readonly string folder;

	public SceneLocationAttribute(string folder)
	{
		this.folder = folder;
	}
}
