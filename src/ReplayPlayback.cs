using UnityEngine;

/// <summary>
/// While one is in the scene, a replay drives the fight: CombatDirector leaves the player and
/// loadout alone.
/// </summary>
public class ReplayPlayback : MonoSingleton<ReplayPlayback>
{
}
