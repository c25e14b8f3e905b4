using System;

/// <summary>
/// A prefab and the path saves name it by, e.g. "Cities/Capital".
/// </summary>
[Serializable]
public class PrefabDatabaseItem
{
	public string path;
	public MonoComponent prefab;
}
