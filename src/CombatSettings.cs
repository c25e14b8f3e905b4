/*
 * Asset holding one serializable settings record: playtest notes, a guid, a weapon loadout and an
 * expected difficulty from 1 to 5.
 */
using UnityEngine;
using System;

public class CombatSettings : ScriptableObject
{
	public DataCombatSettings settings = new DataCombatSettings();
}

[Serializable]
public class DataCombatSettings
{
	[Multiline]
	public string playtestNotes;
	public string guid;
	public WeaponLoadout weaponLoadout;
	[RangeAttribute(1,5)]
	public int expectedDifficulty = 3;
}
