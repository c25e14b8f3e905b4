/*
 * Casts a ray from an offset point along a direction to find a surface. Start can snap this object
 * onto the hit, then removes the component unless everyFrame is set. In that case FixedUpdate
 * recasts every step, storing the hit point and its distance.
 */
using UnityEngine;

public class RaycastPosition : MonoComponent {

    public Vector3 from = new Vector3(0f, 5f, 0f);
    public Vector3 direction = new Vector3(0f, -1f, 0f);
    public float range = 10.0f;
    public bool snapAtStart = true;
    [HideInInspector] public float distance;
    public bool everyFrame = false;
    public LayerMask layers;
    [HideInInspector] public Vector3 position;

    void Start() {
        RaycastHit info;
        // With the defaults the ray starts 5 above and travels 10 down, finding surfaces up to 5
        // below.
        if (Physics.Raycast(transform.position  + from, direction, out info, range, layers)) {
            if (snapAtStart) transform.position = info.point;
            // Measured after any snap, so it is 0 when snapped.
            distance = Vector3.Distance(transform.position, info.point);
        }
        // The component is kept only when everyFrame is set, so the per-step casts run only then.
        if (!everyFrame) Destroy(this);
    }

    void FixedUpdate() {
        RaycastHit info;
        if (Physics.Raycast(transform.position + from, direction, out info, range, layers)) {
            position = info.point;
            distance = Vector3.Distance(transform.position, info.point);
        }
        else {
            // Infinity marks no surface in range; position keeps its last hit.
            distance = float.PositiveInfinity;
        }
    }

    void OnDrawGizmos() {
        var start = transform.position + from;
        Gizmos.color = Colorx.brown;
        Gizmos.DrawWireCube(start, Vector3.one * 0.2f);
        // The direction is normalized, so the drawn ray is exactly range long.
        Gizmos.DrawRay(start, direction.normalized * range);
        Gizmos.color = Color.black;
        Gizmos.DrawWireSphere(start + direction.normalized * range, 0.1f);
    }

}
