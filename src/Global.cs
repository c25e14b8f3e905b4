using System.Collections;
using UnityEngine;

/// <summary>
/// Game-wide counters and switches that live across scenes.
/// </summary>
public class Global : MonoGlobal<Global>
{
	/// <summary>
	/// Seconds since the current scene loaded, as of the last FixedUpdate.
	/// </summary>
	public static float timeInLevelFixedUpdate;

	public bool debugDisableAllGUI;

	/// <summary>
	/// FixedUpdate steps run since the game started.
	/// </summary>
	public int frameFixedUpdate;

	void FixedUpdate()
	{
		frameFixedUpdate++;
		timeInLevelFixedUpdate = Time.timeSinceLevelLoad;
	}

	/// <summary>
	/// Yield the result to wait in real time, unaffected by the time scale.
	/// </summary>
	public Coroutine WaitForRealSeconds(float seconds)
	{
		return StartCoroutine(WaitRealtime(seconds));
	}

	IEnumerator WaitRealtime(float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while(Time.realtimeSinceStartup < end) {
			yield return null;
		}
	}
}
