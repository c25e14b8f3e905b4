using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps saveable prefabs to the paths the save files store, and back.
/// </summary>
[Serializable]
public class PrefabDatabase
{
	public List<PrefabDatabaseItem> items = new List<PrefabDatabaseItem>();

	const string cloneSuffix = " (Clone)";

	/// <summary>
	/// Registers prefab under path.
	/// </summary>
	public void Add(string path, MonoComponent prefab)
	{
		items.Add(new PrefabDatabaseItem { path = path, prefab = prefab });
		StampPath(path, prefab);
	}

	/// <summary>
	/// Writes each item's path into the SaveObject of its prefab, so instances carry it.
	/// </summary>
	public void Refresh()
	{
		foreach(var item in items) {
			StampPath(item.path, item.prefab);
		}
	}

	/// <summary>
	/// The path of a prefab. An instance maps back to its prefab: through Tile.originalPrefab, the
	/// path its SaveObject carries, or its name without " (Clone)". Null for null or unknown.
	/// </summary>
	public string GetPathFromPrefab(MonoComponent prefab)
	{
		if(prefab == null) return null;

		foreach(var item in items) {
			if(item.prefab != null && item.prefab.gameObject == prefab.gameObject) return item.path;
		}

		var tile = prefab as Tile;
		if(tile != null && tile.originalPrefab != null && tile.originalPrefab != tile) {
			return GetPathFromPrefab(tile.originalPrefab);
		}

		var saveObject = prefab.GetComponent<SaveObject>();
		if(saveObject != null && !string.IsNullOrEmpty(saveObject.path)) return saveObject.path;

		string prefabName = prefab.name;
		if(prefabName.EndsWith(cloneSuffix)) prefabName = prefabName.Substring(0, prefabName.Length - cloneSuffix.Length);
		foreach(var item in items) {
			if(item.prefab != null && item.prefab.name == prefabName && item.prefab.GetComponent(prefab.GetType()) != null) return item.path;
		}

		Debug.LogWarning("PrefabDatabase has no path for: " + prefab.name, prefab);
		return null;
	}

	/// <summary>
	/// The T on the prefab registered under path; null when path is empty or unknown.
	/// </summary>
	public T GetPrefabForPath<T>(string path) where T : MonoComponent
	{
		if(string.IsNullOrEmpty(path)) return null;

		foreach(var item in items) {
			if(item.path == path && item.prefab != null) {
				return item.prefab.GetComponent<T>();
			}
		}

		Debug.LogWarning("PrefabDatabase has no prefab for path: " + path);
		return null;
	}

	static void StampPath(string path, MonoComponent prefab)
	{
		if(prefab == null) return;
		var saveObject = prefab.GetComponent<SaveObject>();
		if(saveObject != null) saveObject.path = path;
	}
}
