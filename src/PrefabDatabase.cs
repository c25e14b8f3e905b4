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

	/// <summary>
	/// Writes each item's path into the SaveObject of its prefab, so instances carry it.
	/// </summary>
	public void Refresh()
	{
		foreach(var item in items) {
			if(item.prefab == null) continue;
			var saveObject = item.prefab.GetComponent<SaveObject>();
			if(saveObject != null) saveObject.path = item.path;
		}
	}

	/// <summary>
	/// The path of a prefab. Null for null or unknown.
	/// </summary>
	public string GetPathFromPrefab(MonoComponent prefab)
	{
		if(prefab == null) return null;

		foreach(var item in items) {
			if(item.prefab != null && item.prefab.gameObject == prefab.gameObject) return item.path;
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
}
