/*
 * Passes when at least one grid cell meets an energy test at the simulation's current tick, and
 * returns those cells as validCells.
 */
using UnityEngine;

public class CriteriaCellEnergy : Criteria {
  public TestCriteriaEnergy[] tests;


  public override CriteriaResult GetResult() {
    if (MonoSingleton<Grid>.use == null) {
      Debug.LogWarning("CriteriaGridEnergy can't find the grid");
      // With no grid, the default result has pass false.
      return new CriteriaResult();
    }

    var cells = new CellList();
    var result = new CriteriaResult();

    result.anyCellIsValid = false;

    int tick = MonoSingleton<EmpireSimulation>.use.tickSimulated;

    foreach(var cell in MonoSingleton<Grid>.use.allCells) {
      foreach (var test in tests) {
        if (test.Against(cell, tick)) cells.Add(cell);
      }
    }
    result.pass = cells.Count > 0;
    result.validCells = cells;

    return result;
  }
}
