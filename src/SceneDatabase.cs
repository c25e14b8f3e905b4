using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fight and location scenes that missions and cities name.
/// </summary>
[Serializable]
public class SceneDatabase
{
	public List<SceneDatabaseItem> items = new List<SceneDatabaseItem>();

	/// <summary>
	/// The item for a scene name, also given as "Folder/Name". Null when empty or unknown.
	/// </summary>
	public SceneDatabaseItem GetItemForScene(string scene)
	{
		if(string.IsNullOrEmpty(scene)) return null;

		string sceneName = scene.Substring(scene.LastIndexOf('/') + 1);
		foreach(var item in items) {
			if(item.name == scene || item.name == sceneName) return item;
		}

		Debug.LogWarning("SceneDatabase has no scene: " + scene);
		return null;
	}
}
