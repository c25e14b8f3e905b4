/*
 * Base for mission criteria. GetResult returns null by default, which the implicit bool conversion
 * treats as a fail, and GetSort defaults to 0.
 */
using UnityEngine;

public class Criteria : MonoComponent {

  protected Mission mission;

  public virtual CriteriaResult GetResult() {
    return null;
  }


  public virtual int GetSort() {
    return 0;
  }
}

public class CriteriaResult {
  public bool pass;
  public bool anyCellIsValid;
  public CellList validCells;

  public static implicit operator bool(CriteriaResult result) {
    return result != null && result.pass;
  }
}
