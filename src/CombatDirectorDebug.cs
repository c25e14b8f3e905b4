/*
 * Debug spawner for combatants. Listed keys or on-screen buttons spawn the prefab chosen for the
 * current power level, and minus and equals step that level within 1 to 3. Keypad minus and plus
 * shift the FightTriggerTime under the fight director by ten seconds.
 */
using UnityEngine;

public class CombatDirectorDebug : MonoComponent
{
  public DataCombatDirectorDebugKey[] keys;
  public bool showButtons;
  public int currentPower = 1;

  private void Update()
  {
    if (Input.GetKeyDown(KeyCode.Minus))
      this.currentPower = Mathf.Max(1, this.currentPower - 1);
    if (Input.GetKeyDown(KeyCode.Equals))
      this.currentPower = Mathf.Min(3, this.currentPower + 1);
    foreach (DataCombatDirectorDebugKey key in this.keys)
    {
      if (Input.GetKeyDown(key.key))
        this.Spawn(key.GetPrefab(this.currentPower).prefab);
    }
    if (Input.GetKeyDown(KeyCode.KeypadMinus))
      MonoSingleton<FightDirector>.use.GetComponentInChildren<FightTriggerTime>().seconds -= 10;
    if (!Input.GetKeyDown(KeyCode.KeypadPlus))
      return;
    MonoSingleton<FightDirector>.use.GetComponentInChildren<FightTriggerTime>().seconds += 10;
  }

  private void Spawn(Combatant prefab)
  {
    Debug.Log("Spawned: " + prefab.name);
    // A non-positive CoinFlip result spawns to the player's left, otherwise to the right, between
    // 1.5 and 3 units away.
    Vector3 side = Helpers.CoinFlip() <= 0.0f ? Vector3.left : Vector3.right;
    Combatant.Instantiate<Combatant>(prefab, MonoSingleton<CombatDirector>.use.player.transform.position + side * Random.Range(1.5f, 3f), Quaternion.identity);
  }

  private void OnGUI()
  {
    if (!this.showButtons)
      return;
    GUILayout.BeginVertical();
    // A space of screen height minus 60 pushes the button row down toward the bottom edge.
    GUILayout.Space(Screen.height - 60);
    GUILayout.BeginHorizontal();
    GUILayout.Label("Power: " + this.currentPower, "box");
    foreach (DataCombatDirectorDebugKey key in this.keys)
    {
      DataCombatDirectorDebugPrefab prefab = key.GetPrefab(this.currentPower);
      if (GUILayout.Button(key.key.ToUpper() + ": " + prefab.prefab.name))
        this.Spawn(prefab.prefab);
    }
    GUILayout.EndHorizontal();
    GUILayout.EndVertical();
  }
}
