using UnityEngine;

/// <summary>
/// The game's content lists for a scene: tile rules, mission prefabs, saveable prefabs by path,
/// and the scenes that missions name.
/// </summary>
public class Database : MonoSingleton<Database>
{
	public TileDatabase tiles;
	public MissionDatabase missions;
	public PrefabDatabase prefabs;
	public SceneDatabase scenes;

	/// <summary>
	/// Gives every saveable prefab its path before anything is spawned from it.
	/// </summary>
	public override void Init()
	{
		prefabs.Refresh();
	}
}
