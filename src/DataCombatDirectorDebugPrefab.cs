/*
 * One spawnable combatant prefab and the power level it belongs to.
 */
using System;

[Serializable]
public class DataCombatDirectorDebugPrefab
{
  public Combatant prefab;
  public int power = 1;
}
