/*
 * Settings for placing markers: candidates, amount, cell requirement, priority, names and minimum
 * spacing.
 */
using UnityEngine;

public class LayoutMarker : MonoComponent
{
	public Marker[] markers;
	public DiceRandom amount;
	public StateCheck cellRequirement;
	public int priority;
	public string[] randomName;
	public float minimumSpacing = 3f;
}
