/*
 * Holds a tile's rule criteria and display settings. The rotation and originalPrefab fields are
 * set at runtime and are not serialized.
 */
using UnityEngine;
using System;

public class Tile : MonoComponent {
	[System.NonSerialized]
	public Tile originalPrefab;

	// Rule criteria
	[InspectorNote("Criteria", "")]
	public bool noteCriteria;
	public int priority;
	public CellType cellType;
	public StateCheck statesRequired;
	public StateCheck notInStates;
	public TestCriteriaEnergy[] energyRequired;

	// Display rules
	[InspectorNote("Display", "")]
	public bool noteDisplay;
	[NonSerialized]
	public int rotation;
	[Range(1,64)]
	public int randomWeight = 32;
	public bool randomRotate = true;
}
