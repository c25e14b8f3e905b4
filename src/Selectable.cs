/*
 * Marks an object as choosable by a Selector, with name and action text and a center that falls
 * back to its own transform.
 */
using UnityEngine;

public class Selectable : MonoComponent
{
	public string textName;
	public string textAction;

	public Transform center;

	void Start()
	{
		if(center == null) center = transform;
	}
}
