/*
 * Stores a range and draws only editor gizmos: an orange translucent box here, and a purple bar
 * when selected.
 */
using UnityEngine;

public class MovePositionAI : MonoComponent {
    public float range = 0.3f;

    public void OnDrawGizmos() {

        Color color = Colorx.orange;
        color.a = 0.3f;
        Gizmos.color = color;
        // The 1.2-high box is raised 0.6, so its bottom sits on the position.
        Gizmos.DrawCube(transform.position + new Vector3(0, 0.6f, 0), new Vector3(0.3f,1.2f,0.3f));

    }

    public void OnDrawGizmosSelected() {
        Color color = Colorx.purple;
        Gizmos.color = color;
        // Width range*2 spans range on each side of the root, e.g. 0.3 gives 0.6.
        Gizmos.DrawCube(transform.root.position, new Vector3(range * 2, 0.3f, 0.3f));
    }

}
