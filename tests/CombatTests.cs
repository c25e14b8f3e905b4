// Combat and its debug tools through the "Hub" scene.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

public class CombatTests
{
	/// <summary>
	/// Invariant culture keeps the decimal point a dot in the input line whatever the locale, e.g.
	/// "1.12 key up d".
	/// </summary>
	static void At(float t, string action) { Engine.AddInput(t.ToString(CultureInfo.InvariantCulture) + " " + action); }

	[Fact]
	public void WalkingInAndAttackingKillsBothEnemiesAndTheLastKillWinsTheFight()
	{
		Harness.Start("Hub", 3);
		// Every 0.7 s from 1 s to under 30 s: a 0.12 s step right, then a tap of L at 0.2 s.
		for (float t = 1f; t < 30f; t += 0.7f)
		{
			At(t, "key down d");
			At(t + 0.12f, "key up d");
			At(t + 0.2f, "key tap l");
		}
		Assert.True(Harness.RunUntil(() => FightDirector.use.isOver, 30f));
		// Two kills end the fight with a win, and the demo logs its own win.
		Assert.True(Harness.Logged("Fight over: WIN") && Harness.Logged("Kills 2"));
		Assert.True(Harness.Logged("Demo over: WIN"));
		Assert.Empty(CombatDirector.use.activeEnemies);
		Assert.True(CombatScoreDirector.use.score > 0);
		Engine.Run(0.2f);
		// 0.2 s after the win the time scale is below 0.5.
		Assert.True(Time.timeScale < 0.5f);
	}

	[Fact]
	public void SpawnKeyAddsAnEnemyTheWeaponPanelSavesASlotForTheNextStartAndShiftKKillsAll()
	{
		// The returned save folder is kept so the second Start can load what the weapon panel
		// saved.
		string save = Harness.Start("Hub", 3);
		// 1 spawns a grunt; tab opens the panel, Knife is clicked, and tab closes it.
		At(0.5f, "key tap 1");
		At(0.7f, "key tap tab");
		At(0.9f, "click Knife");
		At(1.1f, "key tap tab");
		Engine.Run(1.5f);
		Assert.True(Harness.Logged("Spawned: Grunt"));
		Assert.Equal(3, CombatDirector.use.activeEnemies.Count);
		var player = CombatDirector.use.player.character;
		Assert.Equal("Knife", player.currentWeapon);
		Assert.True(player.state.Is("Weapon Knife") && !player.state.Is("Weapon Sword"));

		// Each grunt runs at its own speed; the new one, its taunt over, heads for its target.
		var movers = CombatDirector.use.activeEnemies.ConvertAll(e => e.GetComponentInChildren<EnemyMover>());
		Assert.Equal(3, movers.ConvertAll(m => m.runSpeed).Distinct().Count());
		var spawned = CombatDirector.use.activeEnemies[2];
		Assert.True(Harness.RunUntil(() => !spawned.character.currentMove, 1f));
		Engine.Run(0.1f);
		// The new grunt's x velocity has the sign of the direction from it to its mover's target.
		Assert.Equal(Mathf.Sign(movers[2].target.x - spawned.transform.position.x), Mathf.Sign(spawned.character.rigidbody.velocity.x));

		Harness.Start("Hub", 3, save);
		Engine.Step(2);
		Assert.Equal(Weapon.Knife, CombatDirector.use.weaponLoadout.slot1);
		Assert.Equal("Knife", CombatDirector.use.player.character.currentWeapon);
		// Shift held across a tap of K kills every enemy, which also ends the fight.
		At(0.5f, "key down left shift");
		At(0.6f, "key tap k");
		At(0.7f, "key up left shift");
		Engine.Run(1f);
		Assert.Empty(CombatDirector.use.activeEnemies);
		Assert.True(FightDirector.use.isOver);
	}
}
