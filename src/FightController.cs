using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts fights: the combat scene replaces the current one and the location scene (the ground,
/// walls and scenery) is added to it.
/// </summary>
public static class FightController
{
	/// <summary>
	/// A null location (none named, or unknown) plays the fight in the combat scene alone.
	/// </summary>
	public static void PlayFightFromEmpire(SceneDatabaseItem combat, SceneDatabaseItem location)
	{
		if (combat == null)
		{
			Debug.LogError("No combat scene to play the fight in");
			return;
		}

		LoadScene(combat, LoadSceneMode.Single);
		if (location != null)
			LoadScene(location, LoadSceneMode.Additive);
	}

	private static void LoadScene(SceneDatabaseItem scene, LoadSceneMode mode)
	{
		if (string.IsNullOrEmpty(scene.name))
			SceneManager.LoadScene(scene.buildIndex, mode);
		else
			SceneManager.LoadScene(scene.name, mode);
	}
}
