/*
 * Tile as its original prefab's path plus rotation; LoadEmpire resolves the path back to a Tile
 * prefab.
 */
using UnityEngine;

public class DataSaveTile 
{
	public string prefab;
	public int rotation;
	
	public DataSaveTile( Tile tile )
	{
		prefab = Database.use.prefabs.GetPathFromPrefab( tile.originalPrefab );
		rotation = tile.rotation;
	}
	
	public DataSaveTile()
	{
		
	}
}
