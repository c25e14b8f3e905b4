/*
 * Keeps the parent's State in either "Grounded" or "Airborne" from trigger contact with
 * Ground-layer colliders. Unity calls OnTriggerStay after each physics step, so a contact sets the
 * flag, and the next FixedUpdate applies it and clears it. Contact therefore has to be reported on
 * every step to stay grounded.
 */
using UnityEngine;

public class SensorGround : MonoComponent
{
    private State state;
    private bool isGrounded;

    public string stateGrounded = "Grounded";
    public string stateAirborne = "Airborne";
    
    private void Start()
	{
        // Without a State on the parent the sensor disables itself, since FixedUpdate needs one.
        this.state = transform.parent.GetComponent<State>();
        if (!this.state)
        {
            Debug.Log("GroundedSensor can't find a state object in parent", this);
            this.enabled = false;
        }
	}

    private void FixedUpdate()
    {
        if (this.isGrounded)
        {
            this.state.Remove(stateAirborne);
            this.state.Add(stateGrounded);
            // "OnGrounded" fires on every physics step spent grounded, not only on landing.
            this.state.Trigger("OnGrounded");
        }
        else
        {
            this.state.Remove(stateGrounded);
            this.state.Add(stateAirborne);
        }
        this.isGrounded = false;
    }

	private void OnTriggerStay(Collider col)
	{
		if (col.gameObject.layer == Layers.Ground)
        {
            this.isGrounded = true;
        }
    }

    private void OnDrawGizmos()
    {
        Color c = this.isGrounded ? Color.green : Color.red;
        c.a = 0.2f;
        Gizmos.color = c;
        // Needs a BoxCollider on this object to size the gizmo.
        Gizmos.DrawCube(transform.position, GetComponent<BoxCollider>().size);
    }
}
