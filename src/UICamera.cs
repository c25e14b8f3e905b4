/*
 * Publishes its Camera in a static field on Awake so canvases can use it as their world camera; if
 * several exist, the last to wake wins.
 */
using UnityEngine;

public class UICamera : MonoComponent
{
	public static Camera target;
	void Awake()
	{
		target = GetComponent<Camera>();
	}
}
