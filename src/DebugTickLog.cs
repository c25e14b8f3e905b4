/*
 * Accumulates debug text per simulation tick, ending each line with a newline. Add falls back to
 * the current simulated tick, or 0 without a simulation, when no tick is given. Get returns empty
 * for ticks with no entries.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

[System.Serializable]
public class DebugTickLog {
  Dictionary<int, string> log = new Dictionary<int, string>();


  public void Add(string line, int tick = -1) {
    if (tick == -1) {
      tick = MonoSingleton<EmpireSimulation>.use
        ? MonoSingleton<EmpireSimulation>.use.tickSimulated
        : 0;
    }
    if (!log.ContainsKey(tick)) {
      log[tick] = string.Empty;
    }
    log[tick] += line + "\n";
  }

  public string Get(int tick) {
    return log.ContainsKey(tick) ? log[tick] : string.Empty;
  }
}
