/*
 * Finds which active enemies lie in a box ahead of the player, ranks them by horizontal distance
 * and tells them when they enter or leave the box. FixedUpdate rebuilds the hit list from
 * CombatDirector's active enemies and numbers each enemy's order from 0 for the closest. It calls
 * OnPlayerExit at once on enemies that dropped out and queues new ones in justEntered. A coroutine
 * started in Start sends those queued OnPlayerEnter calls and empties the queue on each pass.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public struct CrowdControllerHit : System.IComparable<CrowdControllerHit>
{
		public Enemy enemy;
		public float distance;
	
		public CrowdControllerHit(Enemy enemy, float distance)
		{
				this.enemy = enemy;
				this.distance = distance;
		}
	
		public int CompareTo(CrowdControllerHit other)
		{
				// Near-equal distances count as a tie, so List.Sort decides their relative order.
				if (Mathf.Approximately(distance, other.distance)) {
						return 0;
				}
				else {
						return distance < other.distance ? -1 : 1;
				}
		}
}

public class CrowdController : MonoComponent
{
		Player playerC;
		public float radius = 3f;
		public float distance = 10f;
		public Vector3 direction = Vector3.right;
		public List<Enemy> enemies = new List<Enemy>();
		List<Enemy> justHit = new List<Enemy>();
		List<Enemy> justEntered = new List<Enemy>();
	
		void Awake()
		{
				playerC = transform.root.GetComponent<Player>();
		}
	
		void Start()
		{
				StartCoroutine(LateFixedUpdate());
		}

		IEnumerator LateFixedUpdate()
		{
				while (true) {
						// The first pass runs as soon as Start starts the coroutine; later passes
						// follow each Yielders.FixedUpdate wait.
						foreach (Enemy enterer in justEntered) {
								enterer.OnPlayerEnter(playerC);
						}
						justEntered.Clear();
						yield return Yielders.FixedUpdate;
				}
		}
	
		List<CrowdControllerHit> hits = new List<CrowdControllerHit>();

		void FixedUpdate()
		{
				justHit.Clear();
			
				hits.Clear();
				for (int i = 0; i < MonoSingleton<CombatDirector>.use.activeEnemies.Count; i++) {
						Enemy enemy = MonoSingleton<CombatDirector>.use.activeEnemies[i];
						Vector3 difference = enemy.transform.position - playerC.transform.position;
			
						bool hit = true;
						// An enemy more than radius above or below the player is out, whatever its
						// horizontal position.
						if (Mathf.Abs(difference.y) > this.radius) {
								hit = false;
						}
						float dx = difference.x;
						float mdx = Mathf.Abs(dx);
						// Unity's Mathf.Sign returns 1 for zero, so with direction to the right an
						// enemy at dx 0 counts as ahead. An enemy at dx -2 is behind and out.
						if (Mathf.Approximately(Mathf.Sign(direction.x), Mathf.Sign(dx))) {
								if (mdx > this.distance) {
										hit = false;
								}
						} else {
								hit = false;
						}
						if (hit) {
								hits.Add(new CrowdControllerHit(enemy, mdx));
						}
				}
				hits.Sort(); //closest -> farthest
				for (int i = 0; i < hits.Count; i++) {
						CrowdControllerHit hit = hits[i];
						Enemy enemy = hit.enemy;
						// enemies still holds the previous step's hits, so only newcomers are
						// queued for OnPlayerEnter.
						if (!enemies.Contains(enemy)) {
								justEntered.Add(enemy);
						}
						justHit.Add(enemy);
				
						// order is the rank after sorting, so hits at 4 and 1.5 units get orders 1
						// and 0.
						enemy.order = i;
				}
				//Give OnPlayerExit events to deactivated targets
				for (int i = 0; i < enemies.Count; i++) {
						Enemy enemy = enemies[i];
						// Exits are sent within this step, while entries wait for the coroutine's
						// next pass.
						if (!justHit.Contains(enemy)) {
								enemy.OnPlayerExit(playerC);
						}
				}
				//Replace the old target list
				enemies.Clear();
				for (int i = 0; i < justHit.Count; i++) {
						Enemy enemy = justHit[i];
						enemies.Add(enemy);
				}
		}
		
		void OnDrawGizmos()
		{
				Color c = Colorx.orange;
				Gizmos.color = c;
				if (hits != null) {
						foreach (CrowdControllerHit hit in hits) {
								// Each link bends through a midpoint raised one unit and ends one
								// unit above the enemy, where a sphere and the enemy's order
								// number are drawn.
								Vector3 to = hit.enemy.transform.position + Vector3.up;
								Vector3 mid = (this.transform.position + to) / 2;
								mid.y++;
								Gizmos.DrawLine(this.transform.position, mid);
								Gizmos.DrawLine(mid, to);
								
								Gizmos.color = Colorx.orange;
								Gizmos.DrawSphere(to, 0.2f);
								TextGizmo.Instance.DrawText(Camera.main, to, "" + hit.enemy.order);
						}
				}
		}
}
