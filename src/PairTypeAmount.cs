/*
 * An active move type and a count, used by EnemyAI as a cap or as a requirement.
 */
using System;

[Serializable]
public class PairTypeAmount
{
  public string name;
  public int amount;
}
