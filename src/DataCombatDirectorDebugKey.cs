/*
 * Maps one debug key to spawnable prefabs by power level.
 */
using System;

[Serializable]
public class DataCombatDirectorDebugKey
{
  public string name;
  public DataCombatDirectorDebugPrefab[] prefab;
  public string key;
  public bool shift;

  public DataCombatDirectorDebugPrefab GetPrefab(int power)
  {
    // Falls back to the first entry and lets the last matching entry win, so the array needs at
    // least one entry.
    DataCombatDirectorDebugPrefab prefab = this.prefab[0];
    foreach (DataCombatDirectorDebugPrefab directorDebugPrefab in this.prefab)
    {
      if (directorDebugPrefab.power == power)
        prefab = directorDebugPrefab;
    }
    return prefab;
  }
}
