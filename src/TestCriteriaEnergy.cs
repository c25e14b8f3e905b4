/*
 * Compares one energy type of a cell, at a given tick, against a fixed value using the chosen
 * sign.
 */
using UnityEngine;

[System.Serializable]
public class TestCriteriaEnergy {

  [HideInInspector]
  public string name;
  public EnergyType energy;
  public GreaterEqualLess sign;
  public int value;

  public bool Against(Cell cell, int tick = -1) {
    return sign.Test(cell.energy.Get(energy, tick), value);
  }
}
