/*
 * Debug panel that shows the simulated tick and a slider that sets EmpireGame's display tick
 * anywhere from 0 to the latest simulated tick. Next Turn snaps the display tick to that latest
 * tick, and the slider writes its value back each frame.
 */
using UnityEngine;

public class DebugEmpire : MonoComponent {

  public void OnGUI() {
    GUILayout.BeginVertical("Box", GUILayout.Width(400));
    GUILayout.Label("EMPIRE DEBUG");

    GUILayout.Label("Tick: " + MonoSingleton<EmpireSimulation>.use.tickSimulated);
    if (GUILayout.Button("Next Turn")) {
      MonoSingleton<EmpireGame>.use.debugDisplayTick = MonoSingleton<EmpireSimulation>.use.tickSimulated;
    }
    GUILayout.Label("Tick: " + MonoSingleton<EmpireGame>.use.debugDisplayTick);
    MonoSingleton<EmpireGame>.use.debugDisplayTick = GUILayout.HorizontalSlider(MonoSingleton<EmpireGame>.use.debugDisplayTick, 0, MonoSingleton<EmpireSimulation>.use.tickSimulated);

    GUILayout.EndVertical();

  }
}
