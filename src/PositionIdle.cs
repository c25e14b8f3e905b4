/*
 * Loops forever: the enemy stands at its current spot for a random still time, then walks toward a
 * point 10 units to the side scaled by Helpers.CoinFlip() for a random walk time.
 */
using UnityEngine;
using System.Collections;

public class PositionIdle : MonoComponent {
	
	[InspectorNote("Idle Logic","Stand/walk pattern when player out of range.")]
	public bool noteIdle = false;
	public float timeStillMin = 1.0f;
	public float timeStillMax = 3.0f;
	public float timeWalkMin = 1.0f;
	public float timeWalkMax = 2.0f;
	
	private EnemyMover mover;
	
	void Awake() {
		mover = this.GetComponentUpwards<EnemyMover>();
	}
	
	IEnumerator Start() {
		while (true) {
			// Targeting its own position makes the mover stand still.
			mover.target = transform.position;
			yield return new WaitForSeconds(Random.Range(timeStillMin,timeStillMax));
			mover.target = transform.position + Vector3.right*10.0f * Helpers.CoinFlip();
			yield return new WaitForSeconds(Random.Range(timeWalkMin,timeWalkMax));
		}
	}
	
}
