/*
 * Points this object's HeadLookController at the combat camera's target every LateUpdate, after
 * scaling each bending segment's responsiveness once by a random 0.8 to 1.2.
 */
using UnityEngine;

public class BackgroundCharacter : MonoComponent
{
    private HeadLookController controller;

    void Awake()
	{
		this.controller = GetComponent<HeadLookController>();
	}
	
	void Start()
	{
        if (this.controller)
        {
            foreach (BendingSegment segment in this.controller.segments)
            {
                segment.responsiveness *= Random.Range(0.8f, 1.2f);
            }
        }
	}

    void LateUpdate()
    {
        if (this.controller) this.controller.target = CombatCamera.use.targetPosition;
    }
}
