// Scene builder "Hub" (1), the combat test: an untimed fight in the village with two grunts, and the debug tools
// (spawn keys 1 and 2 at power - / =, the weapon loadout panel on tab; the brute shows its overlay and changes mode on m).
using UnityEngine;
using static CombatPrefabs;

public static class HubScene
{
	public static void Build()
	{
		FightScenes.Place(4f);
		FightScenes.Place(6f);
		FightScenes.Combat("Hub", 600f, FightEndTrigger.None, FightResult.Win);
		FightScenes.Location();
		Go<CombatDirectorDebug>("Combat Director Debug", null).keys = new[] { Key("1", grunt, brute), Key("2", brute, brute) };
		Go<DebugWeaponConfig>("Debug Weapon Config", null).availableWeapons = new[] { Weapon.None, Weapon.Sword, Weapon.Club, Weapon.Spear, Weapon.Knife };
	}

	static DataCombatDirectorDebugKey Key(string key, Combatant power1, Combatant power2)
	{
		return new DataCombatDirectorDebugKey { key = key, name = power1.name, prefab = new[] {
			new DataCombatDirectorDebugPrefab { prefab = power1 }, new DataCombatDirectorDebugPrefab { prefab = power2, power = 2 } } };
	}
}
