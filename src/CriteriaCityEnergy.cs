using UnityEngine;

public class CriteriaCityEnergy : Criteria {
  public TestCriteriaEnergy[] tests;


  /// <summary>
  /// Always returns a failing result.
  /// </summary>
  public override CriteriaResult GetResult() {
    return new CriteriaResult();
  }


  public override int GetSort() {
    // Grids are super expensive to calculate, so we put it at the mast last
    return 500;
  }
}
