/*
 * Switches a fighter's physics layer between a colliding and a non-colliding layer, and picks move
 * overrides. Each physics step it goes ghost at once when its state calls for it. It turns solid
 * again only after a coroutine waits for its capsule to stop overlapping enemies or players.
 * GetOverride scans the overrides, which Awake sorts by descending priority, and returns the first
 * one whose original move and state check both match.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Combatant : MonoComponent
{
		public List<MoveOverride> moveOverrides = new List<MoveOverride>();
		public Move moveBlockGrounded;
		public Move moveBlockAirborne;
		public Move moveBlockGroundedStruck;
		public Move moveBlockAirborneStruck;
	
		Character character;
		State state;
		int layerCollide;
		int layerNoCollide;
		LayerMask layerTestAgainst;
		bool isSolid = true;
		[HideInInspector]
		public bool ghostJumpClear = false;
	
		CapsuleCollider capsule;
	
		void Awake()
		{
				moveOverrides.Sort (new SortMoveOverride());
			
				capsule = GetComponent<CapsuleCollider>();
				character = GetComponent<Character>();			
				state = GetComponent<State>();
				layerCollide = gameObject.layer;
				// An object that starts on the Enemy layer uses EnemyNoCollide as its ghost layer;
				// any other object uses PlayerNoCollide.
				layerNoCollide = layerCollide == Layers.Enemy ? Layers.EnemyNoCollide : Layers.PlayerNoCollide;
				layerTestAgainst = Layers.CreateInclusiveMask(Layers.Enemy,
		                                               Layers.Player);
		}

		void FixedUpdate()
		{
				if (ShouldBeSolid()) {
						if (!isSolid) {
								// GoSolid sets isSolid at once, so later steps don't start a
								// second coroutine while the first one waits.
								StartCoroutine(GoSolid());
						}
				} else {
						if (isSolid) {
								isSolid = false;
								this.gameObject.layer = layerNoCollide;
						}
				}
		}
	
		bool ShouldBeSolid()
		{
				return !ShouldBeGhost();
		}

		bool ShouldBeGhost()
		{
				if (ghostJumpClear)
						return true;

				bool ghostAirborne = false;
				// Enemies also go ghost while airborne with no move, if the player is grounded
				// with no move as well.
				if (layerCollide == Layers.Enemy &&
						MonoSingleton<CombatDirector>.use.player.character.state.Is("Grounded") &&
						!MonoSingleton<CombatDirector>.use.player.character.currentMove &&
						state &&
						state.Is("Airborne") &&
						//not in combat
						!character.currentMove)
				{
						ghostAirborne = true;
				}

				// Without a State component, only ghostJumpClear can make this true.
				return 
						state && (state.Is("Ignoring Opponents") || state.Is("Dead") || ghostAirborne);
		}
	
		IEnumerator GoSolid()
		{
				isSolid = true;
				// Tests a thin capsule from the feet to 0.25 above the scaled height, with a
				// quarter of the scaled radius. Height 2, radius 0.5 and scale 1 give a top 2.25
				// up and a radius of 0.125.
				while (Physics.CheckCapsule(transform.position, transform.position + Vector3.up * (transform.localScale.y * capsule.height + 0.25f), capsule.radius  * transform.localScale.x * 0.25f, layerTestAgainst)) {
						yield return Yielders.FixedUpdate;
				}
				// The state may have changed during the wait, so the layer is restored only if
				// solidity is still wanted. Otherwise the next FixedUpdate moves the object back
				// to the ghost layer.
				if (ShouldBeSolid()) {
						this.gameObject.layer = layerCollide;
				}
		}

		public Move GetOverride(Move prefabMove)
		{
				foreach (MoveOverride moveOverride in moveOverrides) {
						if (prefabMove == moveOverride.moveOriginal && moveOverride.stateCheck.Check(character.state, true)) {
								return moveOverride.moveOverride;
						}
				}
				return prefabMove;
		}
}


[System.Serializable]
public class MoveOverride
{
	[HideInInspector]
	public string display;
	
	public Move moveOriginal;
	public Move moveOverride;
	public int priority;
	public StateCheck stateCheck;
}

class SortMoveOverride : IComparer<MoveOverride>
	{
		public int Compare(MoveOverride a, MoveOverride b)
		{
				// Higher priority sorts first: priorities 2 and 5 give 5 - 2 = 3, which places the
				// 5 ahead. List.Sort is not stable, so equal priorities have no fixed order.
				return b.priority - a.priority;
		}
}
