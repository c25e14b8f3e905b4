using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes that go through loading: loadComplete stays false until the new scene reports it
/// has finished setting up.
/// </summary>
public static class Loading
{
	public static bool loadComplete;

	public static void TransitionToLevel(string sceneName)
	{
		loadComplete = false;
		SceneManager.LoadScene(sceneName);
	}
}
