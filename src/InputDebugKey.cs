/*
 * Triggers on the frame the named Unity key goes down.
 */
using UnityEngine;

public class InputDebugKey : InputType
{
  public string key = "d";

  public override bool TriggerDown() => Input.GetKeyDown(this.key);
}
