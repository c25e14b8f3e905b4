/*
 * Checks the empire-wide state rather than cells, so a passing result marks any cell as valid. Its
 * sort value of -100 is the lowest of the criteria shown.
 */
using UnityEngine;

public class CriteriaEmpireState : Criteria {
  public StateCheck requirements;

  public override CriteriaResult GetResult() {
    if (!MonoSingleton<EmpireGame>.exists) {
      Debug.LogWarning("CriteriaEmpireState trying to operate with no EmpireGame present?");
      return new CriteriaResult();
    }

    bool pass = requirements.Check(MonoSingleton<EmpireGame>.use.state, true);
    return new CriteriaResult {
      pass = pass,
      anyCellIsValid = true
    };
  }


  public override int GetSort() {
    return -100;
  }
}
