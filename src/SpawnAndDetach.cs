using UnityEngine;

/// <summary>
/// An effect under a hitbox. MoveHitbox switches this object off at once and on at the first
/// connect; it then spawns the prefab here, free of the move, so the effect outlives it.
/// </summary>
public class SpawnAndDetach : MonoComponent
{
	public GameObject prefab;

	/// <summary>
	/// Start runs only once the object is first active, so the switch-off on wake spawns nothing.
	/// </summary>
	void Start()
	{
		if (!this.prefab)
			return;

		Instantiate(this.prefab, this.transform.position, this.transform.rotation);
	}
}
