// The combat rules the jobs rest on: move conditions and results, hitbox filtering, blocking and parrying, the enemy AI's
// gates, the director's counts, crowd order, temporary states and enemy modes.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

/// <summary>
/// Tests that call Duel share these static fields, so after each Duel they hold the characters of
/// the most recently started Hub scene.
/// </summary>
public class CombatRulesTests
{
	/// <summary>
	/// The player's Character as CombatDirector reports it; only Duel sets it.
	/// </summary>
	static Character player;
	/// <summary>
	/// The first two entries of activeEnemies, in that order; Duel indexes [1], so the Hub must
	/// have spawned at least two grunts by then.
	/// </summary>
	static Enemy enemy, friend;

	// The Hub with its attacks switched off once the grunts have met the player (and taunted): the player facing right,
	// a grunt 1.5 in front of it, its friend further on.
	static void Duel()
	{
		// The fields are read only after 0.3 s of play, once CombatDirector has filled player and
		// activeEnemies.
		Harness.Start("Hub", 3);
		Engine.Run(0.3f);
		player = CombatDirector.use.player.character;
		enemy = CombatDirector.use.activeEnemies[0];
		friend = CombatDirector.use.activeEnemies[1];
		// Attacks are turned off on both grunts before play resumes, so no AI swing lands while a
		// test stages its own moves.
		enemy.activeAI.debugDisableAttacks = friend.activeAI.debugDisableAttacks = true;
		Engine.Run(0.4f);
		// Placing comes last, so every test starts with the grunt exactly 1.5 ahead on x, whatever
		// it did during the runs above.
		Place(enemy, 1.5f);
	}

	static void Place(Enemy e, float x)
	{
		// Only x is relative to the player; y and z are set to zero.
		e.transform.position = new Vector3(player.transform.position.x + x, 0f, 0f);
		// Passing -x turns the enemy toward the player: x = 1.5 hands it -1.5, and x = -2 hands it
		// 2.
		e.character.FaceDirection(-x);
	}

	/// <summary>
	/// The GameObject is made inactive before the component is added; tests that need it live, such
	/// as TemporaryStatesExpire and the ground probe test, activate it after setting fields.
	/// </summary>
	static T Inert<T>(string name) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Matches the first weapon's opening moves by exact name; Array.Find gives null when no name
	/// matches.
	/// </summary>
	static Move Opening(string name) { return System.Array.Find(CombatPrefabs.weapons[0].openingMoves, m => m.name == name); }

	/// <summary>
	/// Read through activeAI, so it needs Duel first and cannot be read while the grunt's AI is
	/// null, as in retreat mode.
	/// </summary>
	static Move EnemySlash { get { return enemy.activeAI.attacks[0].move; } }

	[Fact]
	public void MoveNeedsAPlayersInputItsRequiredStatesAndNoneOfItsForbiddenOnes()
	{
		Duel();
		Move absorb = Opening("Absorb");
		// A null character never qualifies.
		Assert.False(absorb.CanPerformBy(null));
		// The K key is not held yet, so the input Absorb asks for is missing.
		Assert.False(absorb.CanPerformBy(player));
		Engine.KeyDown("k");
		// One step lets the held key register before the check is repeated.
		Engine.Step();
		Assert.True(absorb.CanPerformBy(player));
		// The enemy has no player input, so it fails, but passing false skips the input check and
		// it passes.
		Assert.False(absorb.CanPerformBy(enemy.character));
		Assert.True(absorb.CanPerformBy(enemy.character, false));
		// Stop Input fails only the input-checked call; the unchecked call below still passes.
		player.state.Add("Stop Input");
		Assert.False(absorb.CanPerformBy(player));
		Assert.True(absorb.CanPerformBy(player, false));
		// Without Grounded even the unchecked call fails, so Grounded is among Absorb's required
		// states.
		player.state.Remove("Grounded");
		Assert.False(absorb.CanPerformBy(player, false));

		Move any = Inert<Move>("Any");
		// The default requirement needs both states; the player now has Stop Input but not
		// Grounded, so the check below fails.
		any.requiredStates = new[] { "Grounded", "Stop Input" };
		player.state.Add("Blocking");
		Assert.False(any.CanPerformBy(player, false));
		// With Any, Stop Input alone is enough.
		any.requirement = StateRequirement.Any;
		Assert.True(any.CanPerformBy(player, false));
		// A forbidden state vetoes an otherwise passing check, since the player holds Blocking.
		any.notInStates = new[] { "Blocking" };
		Assert.False(any.CanPerformBy(player, false));
	}

	[Fact]
	public void HitAndDeathResultsTakeTheHighestMatchingOverrideAndAHitboxsOwnResults()
	{
		// No scene: the objects below are inert and wired by hand, so results depend only on
		// fields set here.
		Harness.Start();
		var c = Inert<Character>("Character");
		c.state = c.gameObject.AddComponent<State>();
		Move m = Inert<Move>("Move"), plain = Inert<Move>("Plain"), low = Inert<Move>("Low"), high = Inert<Move>("High"), own = Inert<Move>("Own");
		m.hitResult = new[] { plain };
		m.hitResultOverrides = new List<MoveResultOverride> { Override(1, low, "X"), Override(5, high, "Y") };
		// Sorting puts the overrides in priority order, and the lookups below expect the
		// highest-priority match to win.
		m.hitResultOverrides.Sort();
		// No state matches, so the plain hitResult is returned.
		Assert.Same(plain, m.GetHitResult(c));
		c.state.Add("X");
		// X matches only the priority-1 override.
		Assert.Same(low, m.GetHitResult(c));
		c.state.Add("Y");
		// X and Y both match; priority 5 beats 1.
		Assert.Same(high, m.GetHitResult(c));
		// No death result and no death overrides gives null.
		Assert.Null(m.GetDeathResult(c));
		// A matching death override applies even at priority 0.
		m.deathResultOverrides.Add(Override(0, low, "Y"));
		Assert.Same(low, m.GetDeathResult(c));

		// Once lastHitbox carries its own results, they win for both hit and death, although X and
		// Y still match the overrides.
		m.lastHitbox = Inert<MoveHitbox>("Hitbox");
		m.lastHitbox.hitResult = new[] { own };
		m.lastHitbox.deathResult = new[] { own };
		Assert.Same(own, m.GetHitResult(c));
		Assert.Same(own, m.GetDeathResult(c));
	}

	static MoveResultOverride Override(int priority, Move result, string state)
	{
		// One result move and a one-state check; other StateCheck fields keep their defaults.
		return new MoveResultOverride { priority = priority, result = new[] { result }, stateCheck = new StateCheck { states = new[] { state } } };
	}

	[Fact]
	public void HitboxSkipsItsOwnCharacterIgnoredOrUnqualifiedOpponentsAndNeedsItsUserStates()
	{
		Duel();
		// At 8 units the real swing cannot reach the grunt, so hits come only from the trigger
		// messages sent below.
		Place(enemy, 8f);
		// One step after starting Slash 1 its hitbox exists under the player.
		player.DoMoveInterrupt(Opening("Slash 1"));
		Engine.Step();
		MoveHitbox box = player.GetComponentInChildren<MoveHitbox>();
		float health = enemy.character.health;
		// Each call is one attempt: a trigger entry, two steps, then whether that collider's
		// character lost health.
		System.Func<Collider, bool> hits = col =>
		{
			float before = col.GetComponent<Character>().health;
			box.SendMessage("OnTriggerEnter", col);
			Engine.Step(2);
			return col.GetComponent<Character>().health < before;
		};
		// The player's own collider is skipped.
		Assert.False(hits(player.GetComponent<Collider>()));
		// A target holding a state listed in ignoreStates is not hit.
		box.ignoreStates = new[] { "Guarding" };
		enemy.character.state.Add("Guarding");
		Assert.False(hits(enemy.GetComponent<Collider>()));
		enemy.character.state.Remove("Guarding");
		// Ignoring Hits stops the hit without being listed on the box.
		enemy.character.state.Add("Ignoring Hits");
		Assert.False(hits(enemy.GetComponent<Collider>()));
		enemy.character.state.Remove("Ignoring Hits");
		// Neither character is Dizzy, so this fails whichever character requiredStates is checked
		// on.
		box.requiredStates = new[] { "Dizzy" };
		Assert.False(hits(enemy.GetComponent<Collider>()));
		box.requiredStates = new string[0];
		// Another check that nobody meets; once it is cleared too, the final attempt lands.
		box.stateCheckCharacter.states = new[] { "Fresh Airborne" };
		Assert.False(hits(enemy.GetComponent<Collider>()));
		box.stateCheckCharacter.states = new string[0];
		Assert.True(hits(enemy.GetComponent<Collider>()));
	}

	[Fact]
	public void BlockerStopsBlockableHitsWhileBlockingUnlessTheAttackerIsUnblockable()
	{
		Duel();
		// One step after the slash starts its hitbox exists to test against the player's Blocker.
		enemy.character.DoMoveInterrupt(EnemySlash);
		Engine.Step();
		MoveHitbox box = enemy.GetComponentInChildren<MoveHitbox>();
		Blocker blocker = player.GetComponentInChildren<Blocker>();
		// Not blocking: no block, and nothing to break.
		Assert.False(blocker.BlocksAgainst(box));
		Assert.False(blocker.DidAttackerBreakBlock(box));
		player.state.Add("Blocking");
		Assert.True(blocker.BlocksAgainst(box));
		// An Unblockable attacker gets through and counts as breaking the block.
		enemy.character.state.Add("Unblockable");
		Assert.False(blocker.BlocksAgainst(box));
		Assert.True(blocker.DidAttackerBreakBlock(box));
		enemy.character.state.Remove("Unblockable");
		// A hitbox marked not blockable gets through even without Unblockable.
		box.blockable = false;
		Assert.False(blocker.BlocksAgainst(box));
	}

	[Fact]
	public void ASlashLandsIsBlockedInALongBlockAndParriedAtTheStartOfOne()
	{
		Duel();
		var hits = new List<MoveHitType>();
		// Each MoveHit message's type is recorded in order; the last assertion expects exactly
		// these three.
		Messenger.use.Listen<MessageCombatMoveHit>(m => hits.Add(m.type));
		enemy.character.DoMoveInterrupt(EnemySlash);
		Engine.Run(1f);
		// The unguarded slash leaves the player at 85, and both later phases still end at 85, so
		// the block and the parry each take no damage.
		Assert.Equal(85f, player.health);

		// The grunt is put back 1.5 ahead before each phase so every slash starts from the same
		// range.
		Place(enemy, 1.5f);
		// E is held 0.5 s before the slash starts, a long block, which the record below expects as
		// Blocked.
		Engine.KeyDown("e");
		Engine.Run(0.5f);
		enemy.character.DoMoveInterrupt(EnemySlash);
		Engine.Run(1f);
		Engine.KeyUp("e");
		Assert.Equal(85f, player.health);
		Engine.Run(0.5f);

		Place(enemy, 1.5f);
		player.combatant.moveBlockGrounded.GetComponentInChildren<MoveHitbox>().timeEventOpponent = "Hit Pause";
		enemy.character.DoMoveInterrupt(EnemySlash);
		Engine.Run(0.3f);
		// Here E goes down 0.3 s into the slash, so the block starts just before the hit; that
		// counts as a parry, which leaves the grunt Stunned and Disarmed.
		Engine.KeyDown("e");
		Engine.Run(1f);
		Assert.Equal(85f, player.health);
		Assert.True(enemy.character.state.Is("Stunned") && enemy.character.state.Is("Disarmed"));
		Assert.Equal(new[] { MoveHitType.Landed, MoveHitType.Blocked, MoveHitType.Parried }, hits.ToArray());
	}

	[Fact]
	public void EnemyAttackPassesOnlyWhenEveryGateAndCooldownAllows()
	{
		Duel();
		EnemyAI ai = enemy.activeAI;
		EnemyAttack attack = ai.attacks[0];
		// Fills a fresh list with the AI's valid attacks and passes only when exactly one
		// qualifies.
		System.Func<bool> valid = () =>
		{
			var list = new List<EnemyAttackPair>();
			ai.AddValidAttacksToList(ref list);
			return list.Count == 1;
		};
		// Duel turned attacks off.
		Assert.False(valid());
		ai.debugDisableAttacks = false;
		Assert.True(valid());
		// One Attack already active at the director blocks another.
		CombatDirector.use.activeTypesAI["Attack"] = 1;
		Assert.False(valid());
		CombatDirector.use.activeTypesAI["Attack"] = 0;
		// Order 1 blocks the attack; order 0 allows it.
		enemy.order = 1;
		Assert.False(valid());
		enemy.order = 0;
		Player seen = enemy.player;
		// No seen player, no attack.
		enemy.player = null;
		Assert.False(valid());
		enemy.player = seen;
		// The attacker must be Grounded.
		enemy.character.state.Remove("Grounded");
		Assert.False(valid());
		enemy.character.state.Add("Grounded");
		// Used this instant, so within its cooldown.
		attack.timeOfLastUse = Time.time;
		Assert.False(valid());
		attack.timeOfLastUse = Time.time - 2f;
		// Two seconds past its own use still fails until timeOfLastOther is moved back too, here 1
		// s, so both times gate it.
		Assert.False(valid());
		attack.timeOfLastOther = Time.time - 1f;
		Assert.True(valid());
		// Recording the move as the director's last move blocks it again.
		CombatDirector.use.SetLastMoveTime(attack.move);
		Assert.False(valid());

		// Once launched, the attack waits out its repeat cooldown, past the local and global ones.
		ai.DoSpecificAttack(attack);
		// At 1.7 s after launch it still fails; by 2.7 s it passes.
		Engine.Run(1.7f);
		Assert.False(valid());
		Engine.Run(1f);
		Assert.True(valid());
	}

	[Fact]
	public void DirectorPairsLayersCountsOnlyAIMovesAndSendsOnlyIdleEnemiesToAttack()
	{
		Duel();
		CombatDirector cd = CombatDirector.use;
		// Attack layers pair player and enemy both ways; each NoCollide layer maps to the other
		// side's body layer.
		Assert.Equal(Layers.EnemyAttack, cd.GetOpponentLayer(Layers.PlayerAttack));
		Assert.Equal(Layers.PlayerAttack, cd.GetOpponentLayer(Layers.EnemyAttack));
		Assert.Equal(Layers.Enemy, cd.GetOpponentLayer(Layers.PlayerNoCollide));
		Assert.Equal(Layers.Player, cd.GetOpponentLayer(Layers.EnemyNoCollide));
		Assert.True(cd.IsAttackLayer(Layers.PlayerNoCollide, Layers.PlayerAttack));
		Assert.False(cd.IsAttackLayer(Layers.Player, Layers.EnemyAttack));

		// Set high so that a value under 0.1 afterwards shows the enemy's slash reset it.
		cd.timeSinceEnemyAttack = 5f;
		enemy.character.DoMoveInterrupt(EnemySlash);
		// The player's dash runs at the same time, and the Dash count of 0 shows player moves are
		// not counted.
		player.DoMoveInterrupt(CombatPrefabs.weapons[0].dashForwardGround);
		Engine.Step();
		Assert.Equal(0, cd.GetActiveTypeAI("Dash"));
		Assert.Equal(1, cd.GetActiveTypeAI("Attack"));
		// "*" counts every AI move type, here only the slash.
		Assert.Equal(1, cd.GetActiveTypeAI("*"));
		Assert.True(cd.timeSinceEnemyAttack < 0.1f);
		// After 1.2 s the slash is over and the Attack count is back to zero.
		Engine.Run(1.2f);
		Assert.Equal(0, cd.GetActiveTypeAI("Attack"));

		enemy.activeAI.debugDisableAttacks = friend.activeAI.debugDisableAttacks = false;
		// While both grunts are Positioning, neither is sent.
		enemy.character.moveStatus = friend.character.moveStatus = CharacterMoveStatus.Positioning;
		cd.DoRandomEnemyAttack();
		Assert.False(enemy.character.currentMove || friend.character.currentMove);
		// Once the first grunt is idle it is sent, with its first attack.
		enemy.character.moveStatus = CharacterMoveStatus.None;
		cd.DoRandomEnemyAttack();
		Assert.Same(EnemySlash, enemy.character.currentMovePrefab);
	}

	[Fact]
	public void CrowdRanksEnemiesAheadOnEachSideByDistanceAndDropsThoseOutOfReach()
	{
		Duel();
		// Both on the right: the nearer friend at 1.5 ranks 0 and the enemy at 3 ranks 1.
		Place(enemy, 3f);
		Place(friend, 1.5f);
		Engine.Step(2);
		Assert.Equal(new[] { 1, 0 }, new[] { enemy.order, friend.order });
		// The friend moved to the left is first on its own side, so both rank 0.
		Place(friend, -2f);
		Engine.Step(2);
		Assert.Equal(new[] { 0, 0 }, new[] { enemy.order, friend.order });
		// At 12 the grunt loses its player reference; the friend at -2 keeps it.
		Place(enemy, 12f);
		Engine.Step(2);
		Assert.Null(enemy.player);
		Assert.NotNull(friend.player);
	}

	[Fact]
	public void ALoopingMoveStaysUnderWayAndAForcedLinkWaitsForItsWindow()
	{
		Duel();
		Engine.KeyDown("k");
		// After 0.8 s of held K, Absorb is still the current move and under way.
		Engine.Run(0.8f);
		Assert.Equal("Absorb", player.currentMovePrefab.name);
		Assert.Equal(CharacterMoveStatus.DoingMove, player.moveStatus);
		Engine.KeyUp("k");
		Engine.Run(0.5f);

		// Slash 1's link to Slash 2 is on from 0.15 s.
		player.DoMoveInterrupt(Opening("Slash 1"));
		Engine.Step();
		// Forcing the link fires it without input, yet only inside its window: still Slash 1 at
		// 0.1 s, Slash 2 by 0.2 s.
		System.Array.Find(player.currentMove.GetComponentsInChildren<MoveLink>(), l => l.move.name == "Slash 2").forceTrigger = true;
		Engine.Run(0.1f);
		Assert.Equal("Slash 1", player.currentMovePrefab.name);
		Engine.Run(0.1f);
		Assert.Equal("Slash 2", player.currentMovePrefab.name);
	}

	[Fact]
	public void AJumpClipsTheRunSpeedAndADashFollowsTheGroundAndTheFacing()
	{
		Duel();
		// Both grunts go behind the player, clear of the run to the right.
		Place(enemy, -8f);
		Place(friend, -10f);
		Engine.KeyDown("d");
		Engine.Run(0.6f);
		// After 0.6 s of D the run is over 5; two steps after J it is between 0 and 4.
		Assert.True(player.rigidbody.velocity.x > 5f);
		Engine.KeyDown("j");
		Engine.Step(2);
		Assert.InRange(player.rigidbody.velocity.x, 0f, 4f);
		Engine.KeyUp("d");
		Engine.KeyUp("j");
		Engine.Run(0.5f);
		// Waits up to 5 s for landing, then 0.3 s more before the dashes.
		Assert.True(Harness.RunUntil(() => player.state.Is("Grounded"), 5f));
		Engine.Run(0.3f);

		Player p = CombatDirector.use.player;
		// With the backward ground dash swapped for Slash 1, U brings out Slash 1; O then brings
		// the normal forward ground dash, not the swapped air one, while grounded.
		p.dashBackwardGround = Opening("Slash 1");
		p.dashForwardAir = Opening("Air Slash");
		Engine.KeyDown("u");
		Engine.Step(2);
		Assert.Equal("Slash 1", player.currentMovePrefab.name);
		Engine.KeyUp("u");
		Engine.Run(0.6f);
		Engine.KeyDown("o");
		Engine.Step(2);
		Assert.Same(p.dashForwardGround, player.currentMovePrefab);
	}

	[Fact]
	public void AGroundProbeSnapsOnlyWhenAskedAndMeasuresTheDrop()
	{
		Harness.Start("Hub", 3);
		var probe = Inert<RaycastPosition>("Probe");
		// The probe sees only the Ground layer.
		probe.layers = 1 << Layers.Ground;
		probe.snapAtStart = false;
		probe.transform.position = new Vector3(0f, 3f, 0f);
		// Activated only now, after its fields are set.
		probe.gameObject.SetActive(true);
		Engine.Step();
		// Without snapAtStart it stays at y 3, yet measures a drop of 3.
		Assert.Equal(3f, probe.transform.position.y);
		Assert.Equal(3f, probe.distance, 3);
	}

	[Fact]
	public void SlowMotionHoldsForItsDurationAfterItsFadeAndARetriggerRestartsTheHold()
	{
		Duel();
		// Parry: 0.2 for 0.6 s, here after a 0.5 s fade-in; 0.2 s fade-out.
		System.Array.Find(TimeDirector.use.events, e => e.name == "Parry").transitionInTime = 0.5f;
		TimeDirector.use.Trigger("Parry");
		// Fade-in 0.5 plus hold 0.6 ends at 1.1 s, so at 0.9 s the scale is held at 0.2; at 1.3 s
		// the 0.2 s fade-out is done and it is above 0.5.
		Engine.Run(0.9f);
		Assert.Equal(0.2f, Time.timeScale, 3);
		Engine.Run(0.4f);
		Assert.True(Time.timeScale > 0.5f);
		Engine.Run(0.5f);

		// Hit Pause: 0.05 for 0.06 s; the second trigger's hold runs to 0.11 s.
		var time = enemy.GetComponent<CharacterTime>();
		time.Trigger("Hit Pause");
		Engine.Step(3);
		// Retriggered three steps into the first pause; two steps later the scale is still 0.05.
		time.Trigger("Hit Pause");
		Engine.Step(2);
		Assert.Equal(0.05f, enemy.GetComponentInChildren<CharacterTimeHandler>().current);
	}

	[Fact]
	public void TemporaryStatesExpire()
	{
		Harness.Start();
		var state = Inert<State>("State");
		state.gameObject.SetActive(true);
		// Lives 0.5 s: set at 0.4 s, gone by 0.6 s.
		state.AddTemporary("Stunned", 0.5f);
		Engine.Run(0.4f);
		Assert.True(state.Is("Stunned"));
		Engine.Run(0.2f);
		Assert.False(state.Is("Stunned"));
	}

	[Fact]
	public void EnemyRetreatsAfterThreeHitsReturnsOnItsTimerWaitsOutRepeatTimeAndNeverRetreatsAlone()
	{
		Duel();
		Move hit = Opening("Slash 1");
		// Three OnHitBy messages at once, with no time between them.
		System.Action strike = () => { for (int i = 0; i < 3; i++) enemy.SendMessage("OnHitBy", hit); };
		// One friend counted nearby.
		Assert.Equal(1, enemy.GetFriendsCount());
		Assert.Equal("Mode Melee", enemy.currentMode.name);
		strike();
		// The first burst leaves it in melee; the same burst 3.5 s later sends it to retreat.
		Assert.Equal("Mode Melee", enemy.currentMode.name);
		Engine.Run(3.5f);
		strike();
		Assert.Equal("Mode Retreat", enemy.currentMode.name);
		// Retreat drops its active AI, and the friend's hostility goes above 0.5.
		Assert.Null(enemy.activeAI);
		Assert.True(friend.character.hostility > 0.5f);
		Engine.Run(3.2f);
		// 3.2 s later it is back in melee, with its AI.
		Assert.Equal("Mode Melee", enemy.currentMode.name);
		Assert.NotNull(enemy.activeAI);
		strike();
		// A burst straight after the return does not send it back.
		Assert.Equal("Mode Melee", enemy.currentMode.name);
		Engine.Run(1.5f);
		Place(friend, -9f);
		Engine.Run(0.2f);
		// After 1.5 s more, the friend moved 9 behind is no longer counted.
		Assert.Equal(0, enemy.GetFriendsCount());
		strike();
		// Alone, it enters retreat and leaves it again on the next step.
		Assert.Equal("Mode Retreat", enemy.currentMode.name);
		Engine.Step();
		Assert.Equal("Mode Melee", enemy.currentMode.name);
	}
}
