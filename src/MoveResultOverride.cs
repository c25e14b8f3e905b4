/*
 * A hit or death result set used when its state check passes; sorts by descending priority.
 */
using System;

[Serializable]
public class MoveResultOverride : IComparable<MoveResultOverride>
{
  [UnityEngine.HideInInspector]
  public string display;
  public Move[] result;
  public int priority;
  public StateCheck stateCheck;

  public int CompareTo(MoveResultOverride other) => other.priority - this.priority;
}
