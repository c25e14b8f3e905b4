/*
 * Steers an enemy toward the point the move's cachePosition marks relative to the player, mirrored
 * to whichever side is nearer. The component removes itself when in range (setting ai.tryingOK),
 * after timeToTry seconds, on touching a wall, or when the enemy has no player.
 */
using UnityEngine;

public class PositionForMove : MonoComponent {
	
	public Move move;
	public EnemyAI ai;
	[HideInInspector]
	public EnemyAttack attack;
	public float timeToTry = 8.0f;
	private float time;
	
	private Vector3 target;
	
	private MovePositionAI movePosition;
	private Enemy enemy;
	private EnemyMover mover;
	
	void Awake() {
		enemy = GetComponentInChildren<Enemy>();
		mover = GetComponentInChildren<EnemyMover>();
	}
	
	void Start() {
		movePosition = move.cachePosition;
	}
	
	void FixedUpdate() {
		if (!movePosition) {
			return;
		}
		
		if (!enemy.player) {
			Destroy(this);
			return;
		}
		
		if (enemy.character.state.Is("Touching Wall")) {
			if (attack!=null) {
				if (attack.cancelIfWallTouch) {
					ai.tryingOK = false;
				}
			}
			Destroy(this);
			return;
		}
		
		target = enemy.player.transform.TransformPoint(movePosition.transform.localPosition);
		var altLocation = movePosition.transform.localPosition;
		// Mirroring x gives the same spot on the player's other side.
		altLocation.x *= -1.0f;
		
		var altTarget = enemy.player.transform.TransformPoint(altLocation);
		
		if (Vector3.Distance(transform.position,target)>Vector3.Distance(transform.position,altTarget)) {
			target = altTarget;
		}
		
		// Flattened to the enemy's height so only horizontal distance counts.
		target.y = transform.position.y;
		
		var distance = Vector3.Distance(transform.position,target);
		
		// Destroy is deferred, so the timer and mover target below still run this step.
		if (distance<movePosition.range) {
			ai.tryingOK = true;
			Destroy(this);
		}
		
		time += Time.deltaTime;
		if (time>timeToTry) {
			Destroy(this);
		}
		
		mover.target = target;
	}
	
	void OnDrawGizmos() {
		if (!movePosition) {
			return;
		}
		Gizmos.color = Color.red;
		
		var middle = (transform.position+target)/2.0f;
		middle = middle + Vector3.up*0.3f;
		
		Gizmos.DrawCube(target,new Vector3(movePosition.range*2.0f,0.2f,0.2f));
		Gizmos.DrawLine(transform.position,middle);
		Gizmos.DrawLine(middle,target);
	}
}
