/*
 * Reports how far this transform moved locally since the last query, and draws an axis gizmo.
 */
using UnityEngine;

public class MoveTranslate : MonoComponent {

    public bool overrideGravity;

    [HideInInspector]
    public Vector3 lastLocalPosition;

    Vector3 startPosition = Vector3.zero;

    void Awake() {
        lastLocalPosition = transform.localPosition;
        startPosition = transform.position;
    }
    
    /// <summary>
    /// Resets the baseline, so movement is returned once: local x 1.0 then 1.5 gives 0.5, then 0.
    /// </summary>
    public Vector3 OnMove() {
        var result = transform.localPosition - lastLocalPosition;
        lastLocalPosition = transform.localPosition;
        return result;
    }

    void OnDrawGizmos() {
        Helpers.DrawXYZGizmo(transform.localPosition + startPosition, Quaternion.identity, 0.25f);
    }

}
