using UnityEngine;

public class SetCanvasCamera : MonoComponent
{
	// Use this for initialization
	void Start()
	{
		// Relies on UICamera.Awake having already set target.
		GetComponent<Canvas>().worldCamera = UICamera.target;
	}
}
