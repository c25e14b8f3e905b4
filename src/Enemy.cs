/*
 * Enemy-side controller for a Character. It switches between EnemyMode objects, moves the body
 * along the current move's translation, and relays hits and kills to nearby friends. ChangeModeTo
 * swaps the mode's states, animations and wake-up options on the Character and may play the mode's
 * move; Start applies startingMode through it. OnPlayerEnter and OnPlayerExit set and clear
 * player. OnFriendEnter and OnFriendExit take colliders and update the friends list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Enemy : MonoComponent
{
		[InspectorNote ("Enemy Moves", "Moves specific to enemies")]
		public bool noteMoves;
		public Move[] faint;
		public Move dizzy;

		[InspectorNote ("Modes", "Mode setup and options")]
		public bool noteModes;
		public EnemyMode startingMode;
		
		[InspectorNote ("Internal", "")]
		public bool noteInternal;
		public EnemyMode currentMode;
		[NonSerialized]
		public Animation characterAnimation;
		[NonSerialized]
		public Player player;
		[NonSerialized]
		public int order;
		[NonSerialized]
		public EnemyAI activeAI;
		[NonSerialized]
		public Character character;

		public bool debug;
		public delegate void OnHitByMove(Move move);
		public OnHitByMove delegateHitByMove;
	
		public string type = string.Empty;
		List<Enemy> friends = new List<Enemy>();
	
		void Awake()
		{
				characterAnimation = GetComponentInChildren<Animation>();
				character = GetComponent<Character>();
		}
		
		void Start()
		{
				// Spawning is announced by building the message before the mode check, so an enemy
				// missing startingMode is still announced.
				new MessageCombatEnemySpawned(this);
	
				if (startingMode == null) {
						Debug.LogError("Enemy needs a starting mode:  " + name, this);
						return;
				}
				ChangeModeTo(startingMode, null);
		}
	
		public void DoMissionOverDeath()
		{
				character.Die(true);
		}
	
		public int GetFriendsCount()
		{
				return this.friends.Count;
		}
	
		public bool ChangeModeTo(EnemyMode mode, EnemyModeTransition transition)
		{
				// The first mode skips CanChangeTo because there is no current mode yet. This
				// check also runs before the same-mode test, so requesting the current mode again
				// can return false.
				if (currentMode != null && !mode.CanChangeTo()) {
						Log("Can't transition to mode: " + mode.name);
						return false;
				}
				if (mode == currentMode) {
						return true;
				}
			
				//remove old mode state
				if (currentMode != null) {
						// Only states listed by the old mode are removed, so states added
						// elsewhere stay.
						foreach (string addMe in currentMode.addStates) {
								character.state.Remove(addMe);
						}
				}
				//add new mode state
				foreach (string addMe in mode.addStates) {
						character.state.Add(addMe);
				}
			
				// The character's own animations are registered again before the mode's animations
				// on every mode change.
				character.animator.RegisterAnimations(character.animator.animations);
				character.animator.RegisterAnimations(mode.animations);
		
				//Update Attacks
				character._moveWakeUpAttack = mode.wakeUpAttack;
				character._chanceWakeUpAttack = mode.chanceWakeUpAttack;
				character._moveWakeUpEscape = mode.wakeUpEscape;
				character._chanceWakeUpEscape = mode.chanceWakeUpEscape;
			
				//Idle has a special behaviour we need to set up at the enemy mode level			
				characterAnimation["Idle"].speed = UnityEngine.Random.Range(0.7f, 1.4f);
				characterAnimation["Idle"].normalizedTime = UnityEngine.Random.Range(0f, 1f);
				
				// The new mode object is switched on before the old one is switched off.
				mode.gameObject.SetActive(true);
				if (currentMode) {
						currentMode.gameObject.SetActive(false);
						Log("Changing mode from " + currentMode.name + " to " + mode.name);
						if (transition != null)
								Log("Because of " + transition.name);
				
						if (mode.move != null) {
								character.DoMoveInterrupt(mode.move, mode.effectsOnly);
						}
				} else {
						Log("Starting with mode " + mode.name);
				
						// skipInitialMode only affects the starting mode; later changes always
						// play the mode's move when it has one.
						if (mode.move != null && !mode.skipInitialMode) {
								character.DoMoveInterrupt(mode.move, mode.effectsOnly);
						}
				}
				currentMode = mode;
				return true;
		}
	
		void FixedUpdate()
		{
				Vector3 dif = Vector3.zero;
				if (character.currentMove) {
						MoveTranslate cacheTranslate = character.currentMove.cacheTranslate;
						// Only moves that have a cached translation and aren't effects-only drive
						// the body here.
						if (cacheTranslate && !character.currentMove.effectsOnly) {
								dif += cacheTranslate.OnMove();
								// A reversed character mirrors the step on x, so 0.1 forward
								// becomes -0.1.
								if (character.isReversed) dif.x *= -1;
							
								// overrideGravity zeroes vertical velocity before the body moves.
								if (cacheTranslate.overrideGravity) {
										Vector3 vel = this.rigidbody.velocity;
										vel.y = 0;
										this.rigidbody.velocity = vel;
								}
								this.rigidbody.MovePosition(this.transform.position + dif);
						}
				}
				// player is only set while CrowdController counts this enemy as ahead of the
				// player, so Opponent Nearby needs both that and a distance under 2 units.
				if (player && Vector3.Distance(player.transform.position, transform.position) < 2) {
						character.state.Add("Opponent Nearby");
				} else {
						character.state.Remove("Opponent Nearby");
				}
		}
		
		void OnHitBy(Move move)
		{
				// Friends destroyed since they were added fail the null check and are skipped.
				foreach (Enemy friend in friends) {
						if (friend) {
								friend.BroadcastMessage("OnFriendHit", move, SendMessageOptions.DontRequireReceiver);
						}
				}
				if (delegateHitByMove != null) {
						delegateHitByMove(move);
				}
		}
	
		void OnKilled(Move move)
		{
				// Dizzy is cleared before friends hear of the kill.
				character.state.Remove("Dizzy");
				foreach (Enemy friend in friends) {
						if (friend) {
								friend.BroadcastMessage("OnFriendKilled", move, SendMessageOptions.DontRequireReceiver);
						}
				}
		}
	
		void OnHitOpponent(Move move)
		{
				foreach (Enemy friend in friends) {
						if (friend) {
								friend.BroadcastMessage("OnFriendHitOpponent", move, SendMessageOptions.DontRequireReceiver);
						}
				}
		}
	
		public void OnPlayerEnter(Player player)
		{
				this.player = player;
		}
	
		public void OnPlayerExit(Player player)
		{
				this.player = null;
		}

		void OnFriendEnter(Collider col)
		{
				// The collider's Enemy is added on every entry, so a collider entering twice is
				// listed twice. A collider without an Enemy adds a null entry, which the
				// broadcasts skip.
				this.friends.Add(col.GetComponent<Enemy>());
		}
	
		void OnFriendExit(Collider col)
		{
				this.friends.Remove(col.GetComponent<Enemy>());
		}

		public void Log(string text)
		{
				// Messages print only for debug enemies, tagged with the name and the current
				// Time.time.
				if (debug) {
						Debug.Log("ENEMY " + name + ": " + text + "(" + Time.time + ")");
				}
		}
}
