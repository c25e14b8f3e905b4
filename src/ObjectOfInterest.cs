/*
 * Registers a temporary camera focus point that counts down its lifetime and asks the combat
 * camera to end interest when the time runs out or the object is destroyed.
 */
using UnityEngine;

public class ObjectOfInterest : MonoComponent
{
    public CombatCamera combatCamera;
    public bool rotateTowards = false;
    public float interest = 1;
    public float time = 1;
    void FixedUpdate()
    {
        time -= Time.deltaTime;
        if(time < 0)
        {
            combatCamera.EndInterest(this);
        }
    }
    void OnDestroy()
    {
        combatCamera.EndInterest(this);
    }
    void OnDrawGizmos()
    {
        Color color = Colorx.orange;
        // The gizmo sphere fades out over the last second of remaining time.
        color.a = Mathf.Clamp01(time);
        Gizmos.color = color;
        Gizmos.DrawSphere(transform.position,0.2f);
    }
}
