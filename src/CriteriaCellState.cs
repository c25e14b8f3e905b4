/*
 * Passes when at least one grid cell's state meets the requirements, and returns the matching
 * cells. Its sort value of 400 is higher than the empire check's -100.
 */
using UnityEngine;

public class CriteriaCellState : Criteria {
  public StateCheck requirements;

  public override CriteriaResult GetResult() {
    if (MonoSingleton<Grid>.use == null) {
      Debug.LogWarning("CriteriaCellState can't find the grid");
      return new CriteriaResult();
    }

    var cells = new CellList();
    var result = new CriteriaResult();
    result.anyCellIsValid = false;

    foreach(var cell in MonoSingleton<Grid>.use.allCells) {
      bool match = requirements.Check(cell.state, false);
      if (match) cells.Add(cell);
    }

    result.pass = cells.Count > 0;
    result.validCells = cells;

    return result;
  }

  public override int GetSort() {
    // Grids are super expensive to calculate, so we put it at the mast last
    return 400;
  }

}
