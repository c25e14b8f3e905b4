/*
 * Holds a hidden sync value and a begin and end tick.
 */
using UnityEngine;

public class Reaction : MonoComponent {
	[HideInInspector]
	public float sync;
	public int tickBegin;
	public int tickEnd;

}
