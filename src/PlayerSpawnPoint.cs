using UnityEngine;

/// <summary>
/// Where CombatDirector spawns the player when the scene has none; the first one found is used.
/// </summary>
public class PlayerSpawnPoint : MonoComponent
{
	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(this.transform.position, 0.3f);
	}
}
