/*
 * Keeps "Touching Wall" in the parent's State while a Wall-layer collider overlaps this trigger,
 * using the same flag-then-clear cycle as the ground sensor: OnTriggerStay sets the flag after a
 * physics step, and the next FixedUpdate applies and resets it. Each contact also stores the
 * touched collider on the parent Character as lastWall. Start attaches a SensorWallChild to the
 * "Sensor Wall Right" child object, which must exist.
 */
using UnityEngine;

public class SensorWall : MonoComponent
{
    private State state;
    private Character character;
    private bool isTouching;

    public string stateWall = "Touching Wall";
    
    private void Start()
	{
        this.state = this.transform.parent.GetComponent<State>();
        if (!this.state)
        {
            Debug.Log("SensorWall can't find a state object in parent", this);
            this.enabled = false;
        }

        this.character = this.transform.parent.GetComponent<Character>();

		GameObject subObject = this.transform.Find("Sensor Wall Right").gameObject;
		SensorWallChild child = subObject.AddComponent<SensorWallChild>();
    }

    private void FixedUpdate()
    {
        if (this.isTouching)
        {
            this.state.Add(stateWall);
            // "OnTouchWall" fires on every physics step while touching.
            this.state.Trigger("OnTouchWall");
        }
        else
        {
            this.state.Remove(stateWall);
        }
        this.isTouching = false;
    }

	public void OnTriggerStay(Collider col)
	{
		if (col.gameObject.layer == Layers.Wall)
        {
            this.isTouching = true;
            this.character.lastWall = col;
        }
    }

    private void OnDrawGizmos()
    {
        Color c = this.isTouching ? Color.green : Colorx.purple;
        c.a = 0.2f;
        Gizmos.color = c;

        // Draws every BoxCollider on this object and its children, colored by the current contact
        // flag.
        BoxCollider[] colliders = GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider col in colliders)
        {
            Gizmos.DrawCube(col.transform.position, col.size);
        }
    }
}

public class SensorWallChild : MonoComponent
{
	private void OnTriggerStay(Collider col)
	{
	}
}
