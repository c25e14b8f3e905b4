/*
 * Sets up a map event. On Awake it attaches a Marker typed "Mission" and a map icon linked to that
 * marker. PlacementSetup then copies the fight location into the saved combat field. It fills an
 * empty location from the nearest City marker and broadcasts _OnPlacement to the marker's object.
 * The save and load hooks do nothing.
 */
using UnityEngine;
using System;

public class Mission : MonoComponent {

	[InspectorNote("Spawning", "Chance is post-criteria check, higher priority always wins")]
	public bool noteSpawning;
	public bool disable;
	[Range(1,3)]
	public int priority = 2;
	[Range(1,100)]
	public int chance = 100;
	[IntRange(0,50)]
	public IntRange validTurns = new IntRange(0,50);

	[InspectorNote("Repeat/Unique", "Limits on multiple events")]
	public bool noteLimits;
	public bool oncePerGame = true;

	[InspectorNote("UI", "In-game display")]
	public bool noteUI;
	public Sprite icon;

	[InspectorNote("Combat", "Fight settings and things")]
	public bool noteCombat;
	[Save]
	public string _combat;
	[SceneLocation("Event Combat")]
	public string fight;

	[InspectorNote("Set and Setting", "Blank location defaults to nearest city")]
	public bool noteSetting;
	[Save, SceneLocation("Event Locations")]
	public string location;
	[StringFromList("environmental variation"), Save]
	public string variation;
	public string uniqueVariation;

	[InspectorNote("Internal", "Visible internals for easier debugging, just ignore")]
	public bool noteInternal;
	[NonSerialized]
	public Marker marker;
	[NonSerialized]
	public IconMission mapIcon;
	public Criteria[] cacheCriteria;

	//
	//
	//
	void Awake() {
		marker = gameObject.AddComponent<Marker>();
		// SetupSetType registers the marker with Grid, so this mission is returned by
		// GetMarkersOfType("Mission").
		marker.SetupSetType("Mission");
		mapIcon = Instantiate<IconMission>(EmpireGUI.use.prefabMapIcon);
		mapIcon.marker = marker;
		// Parents the icon to the mission's parent, so it is a sibling of the mission object
		// rather than a child.
		mapIcon.transform.parent = transform.parent;
		mapIcon.SetIcon(icon);
	}
	public void PlacementSetup() {
		_combat = fight;
		if (location == string.Empty) {
			// The nearest City is measured in a straight line from the marker's cell position, and
			// that city's location string is used.
			var city = Grid.use.GetNearestMarker("City", marker.cell.position).GetComponent<City>();
			location = city.location;
		}
		marker.BroadcastMessage("_OnPlacement");
	}
	//
	//
	//
	void OnSave(DataSaveObject data) {
	}
	void OnLoadAwake(DataSaveObject data) {
	}

	//
	//
	//
	void OnDrawGizmos() {
		Gizmos.color = Color.red.SetAlpha(.5f);
		Gizmos.DrawCube(transform.position + Vector3.up*.3f, new Vector3(.3f, .6f, .3f));
		Gizmos.color = Color.black;
		Gizmos.DrawWireCube(transform.position + Vector3.up*.3f, new Vector3(.3f, .6f, .3f));
	}
}
