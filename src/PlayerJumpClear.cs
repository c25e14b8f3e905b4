/*
 * Each physics step, checks every active enemy against a box-shaped column below this transform in
 * its local space. It sets each enemy's combatant.ghostJumpClear to the result and collects the
 * clear ones for gizmo drawing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerJumpClear : MonoComponent {

	public LayerMask layers;
	public float radius = 3.0f;
	public float distance = 10.0f;
	public Vector3 direction = Vector3.down;
	
	public List<Enemy> enemies = new List<Enemy>();
	
	private void FixedUpdate() {
		enemies.Clear();
		
		for (int e = 0; e < MonoSingleton<CombatDirector>.use.activeEnemies.Count; e++) {
			var enemy = MonoSingleton<CombatDirector>.use.activeEnemies[e];
			
			if (enemy == null) {
				continue;
			}
			var offset = transform.InverseTransformPoint(enemy.transform.position);
			var isClear = true;
			if (Mathf.Abs(offset.x)>radius) {
				isClear = false;
			}
			// Clear means at least 0.5 below and at most distance below. With radius 3 and
			// distance 10, an offset of (2,-4) is clear, while (2,-0.3) and (4,-4) are not.
			if (offset.y > -0.5f || offset.y<distance*-1.0f) {
				isClear = false;
			}
			
			enemy.character.combatant.ghostJumpClear = isClear;
			
			if (isClear) {
				enemies.Add(enemy);
			}
		}
	}
	
	private void OnDrawGizmos() {
		Gizmos.color = Colorx.purple;
		foreach (var enemy in enemies) {
			Gizmos.DrawSphere(enemy.transform.position,0.2f);
		}
	}
	
}
