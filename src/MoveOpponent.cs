/*
 * Holds a radius, opponent state names and a grapple flag for the inspector; the radius is drawn
 * as a red wire sphere.
 */
using UnityEngine;

public class MoveOpponent : MonoComponent {

    public float radius = 1f;
    public string[] opponentStates;
    public bool grappleRequired = false;
    [InspectorNote("Reference", "")]
    public bool noteStates;
    [InspectorText("states.txt", true)]
    public bool textStates;

    public void OnDrawGizmos() {

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, radius);

    }

}
