using UnityEngine;

/// <summary>
/// While one is in the scene, a replay drives the fight: CombatDirector leaves the player and
/// loadout alone. The playback counts the physics steps played.
/// </summary>
public class ReplayPlayback : MonoSingleton<ReplayPlayback>
{
	public int frame;

	void FixedUpdate()
	{
		this.frame++;
	}
}
