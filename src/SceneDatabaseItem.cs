using System;

/// <summary>
/// A scene the game can load: its name and its build index.
/// </summary>
[Serializable]
public class SceneDatabaseItem
{
	public string name;
	public int buildIndex = -1;
}
