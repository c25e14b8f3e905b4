// Combat prefabs: the reactions both sides play, the enemies' attacks, and the enemies with their modes and AI.
using System;
using UnityEngine;

public static partial class CombatPrefabs
{
	/// <summary>
	/// Built by BuildEnemies. Grunt and brute are passed the same parts array and the same slash
	/// attack, so they share those move objects.
	/// </summary>
	public static Combatant grunt, brute;
	/// <summary>
	/// These reactions are shared with BuildPlayer. The player's attacks use enemyHit, knockdown,
	/// launched and death as hit and kill results, grab uses held, and the player's default death
	/// is playerDeath. BuildEnemies must therefore run before BuildPlayer.
	/// </summary>
	static Move enemyHit, knockdown, launched, death, held, playerDeath;

	static void BuildEnemies()
	{
		// Lasts 0.45, turns the enemy to face whoever hit it last, and carries it back 0.2 over
		// the first 0.15.
		enemyHit = Mv("Hit", 0.45f);
		enemyHit.forceDirection = CharacterFacing.LastOpponent;
		Slide(enemyHit, -0.2f, 0f, 0.15f);
		var getUp = Mv("Get Up", 0.5f);
		getUp.addStates = S("Ignoring Hits");
		// The WakeUp event fires at 1.25, just before the 1.3 length runs out.
		knockdown = Mv("Knockdown", 1.3f, "1.25 CharacterEvent WakeUp");
		knockdown.forceDirection = CharacterFacing.LastOpponent;
		knockdown.addStates = S("Ignoring Hits");
		Slide(knockdown, -1.5f, 0f, 0.3f);
		// Switches to the ragdoll 0.02 into the move.
		launched = Mv("Launched", 0.6f, "0.02 GoRagdoll");
		death = Mv("Death", 0.8f, "0 TimeEvent Kill");
		death.addStates = S("Ignoring Hits");
		held = Mv("Held", 1f);
		held.loop = true;
		held.addStates = S("Grabbed");
		var recoil = Mv("Recoil", 0.5f);
		recoil.stopCharacterVelocity = true;
		// The Parry event fires at the start and Disarm at 0.1, and the "Stunned" state lasts for
		// the 1.5 length.
		var parried = Mv("Parried", 1.5f, "0 TimeEvent Parry", "0.1 Disarm");
		parried.addStates = S("Stunned");
		var playerHit = Mv("Player Hit", 0.35f);
		playerHit.forceDirection = CharacterFacing.LastOpponent;
		playerHit.stopCharacterVelocityX = true;
		playerDeath = Mv("Player Death", 1.5f);

		// The arguments are length, damage, hitbox open from..to, and reach. The slash is 0.9
		// long, deals 15, is open 0.45–0.6, and its box spans 0.3 to 1.9 in front (0.3 + 1.6).
		var slash = Attack("Enemy Slash", 0.9f, 15f, 0.45f, 0.6f, 1.6f, playerHit, playerDeath, "0.4 PlaySound Swing");
		var lunge = Attack("Enemy Lunge", 1f, 20f, 0.45f, 0.65f, 1.2f, playerHit, playerDeath, "0.3 PlaySound Swing");
		// Both attacks need "Grounded". When the player blocks, the enemy plays recoil; when the
		// player parries, it plays parried.
		foreach (Move m in new[] { slash, lunge })
		{
			m.requiredStates = S(G);
			var box = m.GetComponentInChildren<MoveHitbox>();
			box.blockedReaction = recoil;
			box.parriedReaction = parried;
		}
		// "Unblockable" is the state the player's Blocker is told not to block, so a held block
		// does not stop the lunge.
		lunge.addStates = S("Unblockable");
		// Carries the brute forward 1.5 between 0.3 and 0.55, which overlaps the hitbox's
		// 0.45–0.65 window.
		Slide(lunge, 1.5f, 0.3f, 0.55f);
		// A MovePositionAI child placed 2.5 ahead of the enemy, with a range of 0.6.
		lunge.cachePosition = Go<MovePositionAI>("Position", lunge.transform);
		lunge.cachePosition.transform.localPosition = new Vector3(2.5f, 0f, 0f);
		lunge.cachePosition.range = 0.6f;

		// "Attack" is the type that Attack() gives every attack move. The same one-element array
		// is the limit for both enemy attacks.
		var pairs = new[] { new PairTypeAmount { name = "Attack", amount = 1 } };
		var slashAttack = new EnemyAttack { name = "Slash", move = slash, chanceOfAttack = 0.6f, hostilityModifier = 0.3f, maximumPlacement = 0,
			timeCooldown = 1.5f, timeGlobalCooldown = 0.8f, timeRepeatCooldown = 2.5f, maximumActiveMoveTypes = pairs, requiredActiveMoveTypes = new PairTypeAmount[0] };
		var lungeAttack = new EnemyAttack { name = "Lunge", move = lunge, chanceOfAttack = 0.3f, checkEverySeconds = 2f, maximumPlacement = 2,
			timeCooldown = 4f, maximumActiveMoveTypes = pairs, requiredActiveMoveTypes = new PairTypeAmount[0] };
		// Foe reads these by index: 0 get up, 1 dizzy, 2 faint, 3 dropped, 4 taunt. Reordering
		// them changes which move fills which role.
		var parts = new Move[] { getUp, Mv("Dizzy", 6f), Mv("Faint", 1f, "0.95 KillCharacterWithBake"), Mv("Dropped", 0.3f), Mv("Taunt", 0.5f, "0 PlaySound Taunt") };
		// The grunt has 30 health and only the slash. The brute has 60, is the debug one, and gets
		// both attacks.
		grunt = Foe("Grunt", 30f, false, parts, slashAttack);
		brute = Foe("Brute", 60f, true, parts, slashAttack, lungeAttack);
	}

	// An enemy: it idles until the player comes near (or it is hit), then fights in melee, and retreats for a while when
	// hit three times or first below half health, unless it has no friends near. A debug one logs, shows its character
	// overlay and retreats on m.
	static Combatant Foe(string name, float health, bool debug, Move[] parts, params EnemyAttack[] attacks)
	{
		// Fighter builds the shared body on the Enemy layer and adds the three enemy scripts to
		// the same object.
		var c = Fighter(name, Layers.Enemy, health, typeof(Enemy), typeof(EnemyMover), typeof(HostilityModify));
		c.debug = debug;
		c.moveWakeUp = parts[0];
		var weapon = Piece(name + " Sword");
		var disarm = weapon.gameObject.AddComponent<DisarmablePiece>();
		// When disarmed, the sword is replaced by a separate top-level object that has its own
		// Rigidbody and BoxCollider.
		disarm.prefabReplacement = Go(name + " Dropped Sword", null, typeof(Rigidbody), typeof(BoxCollider)).transform;
		disarm.addStates = S("Disarmed");
		// hooks[0] is the single "Hand" hook that Fighter creates.
		c.hooks[0].piece = weapon;
		var e = c.GetComponent<Enemy>();
		e.debug = debug;
		e.type = name;
		e.dizzy = parts[1];
		e.faint = new[] { parts[2] };
		var mover = c.GetComponent<EnemyMover>();
		mover.runSpeed = 6f;
		mover.force = 10f;
		mover.reaction = 4f;
		mover.speedFalloffDistMax = 3f;
		var grapple = c.GetComponent<Grapple>();
		grapple.moveGrabbed = held;
		grapple.moveGrabbedDropped = parts[3];
		c.GetComponent<Ragdoll>().getUp = parts[0];
		// A trigger 8 wide and 2 high, raised 1 above the enemy's feet, used by SensorFriend.
		Box("Sensor Friend", c.transform, Vector3.up, new Vector3(8f, 2f, 2f), typeof(SensorFriend));

		// All three modes exist before any are wired, because retreat and melee point at each
		// other.
		var retreat = Mode("Mode Retreat", c, typeof(PositionMelee), typeof(ModeTransitionTimer), typeof(ModeTransitionFriendCount));
		var idle = Mode("Mode Idle", c, typeof(PositionIdle), typeof(ModeTransitionState), typeof(ModeTransitionDamage));
		var melee = Mode("Mode Melee", c, typeof(PositionMelee), typeof(EnemyAI), typeof(ModeTransitionHits), typeof(ModeTransitionHealth));
		if (debug)
			melee.gameObject.AddComponent<ModeTransitionDebug>().mode = retreat;
		e.startingMode = idle;
		var sees = idle.GetComponent<ModeTransitionState>();
		sees.mode = melee;
		sees.statesPlayer.states = S("Alive");
		var struck = idle.GetComponent<ModeTransitionDamage>();
		struck.mode = melee;
		struck.damageThreshold = 1;
		// The taunt is the move played by the melee mode.
		melee.move = parts[4];
		var close = melee.GetComponent<PositionMelee>();
		close.normal = 1.5f;
		close.hostile = 2.5f;
		close.noiseScale = 0.6f;
		melee.GetComponent<EnemyAI>().attacks = attacks;
		melee.GetComponent<ModeTransitionHits>().mode = retreat;
		var hurt = melee.GetComponent<ModeTransitionHealth>();
		hurt.mode = retreat;
		hurt.oneShot = true;
		hurt.percentMode = ModeTransitionHealthType.Absolute;
		hurt.percentTrigger = 0.5f;
		retreat.repeatTime = 4f;
		var away = retreat.GetComponent<PositionMelee>();
		away.normal = 5f;
		away.hostile = 6f;
		var timer = retreat.GetComponent<ModeTransitionTimer>();
		timer.mode = melee;
		timer.timeMin = 2f;
		timer.timeMax = 3f;
		var alone = retreat.GetComponent<ModeTransitionFriendCount>();
		alone.mode = melee;
		alone.checkLess = true;
		alone.lessThan = 1f;
		// Fighter puts Combatant on the same object as Character, so this is the enemy's root.
		return c.GetComponent<Combatant>();
	}

	/// <summary>
	/// Each mode is a child of its character, carries the given position and transition components,
	/// and starts inactive.
	/// </summary>
	static EnemyMode Mode(string name, Character c, params Type[] types)
	{
		var mode = Go<EnemyMode>(name, c.transform);
		foreach (Type t in types) mode.gameObject.AddComponent(t);
		mode.gameObject.SetActive(false);
		return mode;
	}
}
