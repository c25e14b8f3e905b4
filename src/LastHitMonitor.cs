/*
 * Watches kills and, when the victim is the last active enemy, spawns a last-hit marker at the
 * CombatGUI spawn point and reports the fight as cleared to FightDirector. The marker prefab
 * depends on whether the attacker is in the "Type Sacrifice" state. Start reports cleared at once
 * if there are no active enemies.
 */
using UnityEngine;

public class LastHitMonitor : MonoComponent
{
	void OnEnable()
	{
		Messenger.use.Listen<MessageCombatKilled>(_CombatKilled);
	}
	void OnDisable()
	{
		Messenger.use.Stop<MessageCombatKilled>(_CombatKilled);
	}
	void Start()
	{
			if(MonoSingleton<CombatDirector>.use.activeEnemies.Count == 0)
			{
				MonoSingleton<FightDirector>.use.Cleared();
			}
	}
	void _CombatKilled(MessageCombatKilled msg)
	{
		// The handler goes on only when no active enemies remain or the single remaining one is
		// the victim.
		if(MonoSingleton<CombatDirector>.use.activeEnemies.Count > 1)
			return;
		if(MonoSingleton<CombatDirector>.use.activeEnemies.Count == 1 && MonoSingleton<CombatDirector>.use.activeEnemies[0].character != msg.victim)
			return;

		// With no attacker no marker is spawned, but the fight is still reported as cleared.
		if(msg.attacker)
		{
			if(msg.attacker.state.Is("Type Sacrifice"))
			{
				Transform lastHitMarker = MonoComponent.Instantiate<Transform>(MonoSingleton<CombatGUI>.use.prefabLastHitSacrifice);
				Helpers.SetParentAndPosition(lastHitMarker, MonoSingleton<CombatGUI>.use.spawnPoint);;	
			}
			else
			{
				Transform lastHitMarker = MonoComponent.Instantiate<Transform>(MonoSingleton<CombatGUI>.use.prefabLastHitNormal);
				Helpers.SetParentAndPosition(lastHitMarker, MonoSingleton<CombatGUI>.use.spawnPoint);;	
			}
		}
        MonoSingleton<FightDirector>.use.Cleared();
	}

}
