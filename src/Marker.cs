/*
 * Ties a game object to one grid cell and, once it has a type, registers it with Grid so
 * type-based marker searches can find it. SetCell keeps each cell's marker list in step when the
 * marker moves. Saving stores the cell name, and loading resolves that name back to a cell before
 * registering.
 */
using UnityEngine;
using System;

//
// Marker type should correspond to a gizmo icon named Markers/{type}
//
[DisablePrefabInspector]
public class Marker : MonoComponent {
	public Cell cell;
	[HideInInspector, NonSerialized]
	public FOWObject fow;
	/// <summary>
	/// Scratch distance written by Grid.GetNearestMarkers and read by FloatCompare while sorting.
	/// </summary>
	[HideInInspector, NonSerialized]
	public float tempFloat;
	[Save]
	public string type = string.Empty;
	[Save]
	string path;

	//
	//
	//
	void Awake() {
		fow = gameObject.AddComponent<FOWObject>();
	}
	//
	//
	void OnLoadAwake(DataSaveObject data) {
		SetCell(path);
		Initialize();
	}
	void OnSave(DataSaveObject data) {
		path = cell.name;
	}
	void Initialize() {
		if (type != string.Empty) {
			Grid.use.RegisterMarker(this);
		}
	}
	public void SetupSetType(string type) {
		// Only the first non-empty type is applied, so later calls change neither the type nor the
		// registration.
		if (this.type.IsNullOrEmpty()) {
			this.type = type;
			Grid.use.RegisterMarker(this);
		}
	}
	//
	//
	//
	public void SetCell(Cell newCell) {
		if (newCell == null) {
			Debug.LogError("Trying to move token to null cell", this);
			return;
		}
		if (cell != null) {
			cell.markers.Remove(this);
		}
		cell = newCell;
		cell.markers.Add(this);
	}
	public void SetCell(string cellName) {
		SetCell(Grid.use.lookupCellByName[cellName]);
	}

	//
	//
	//
	void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position + Vector3.up * .2f, "Markers/" + type);
	}
	
	//
	//
	//
	public static int FloatCompare(Marker a, Marker b) {
		// Near-equal distances compare as equal, so their order after sorting is not fixed.
		if (Mathf.Approximately(a.tempFloat, b.tempFloat)) return 0;
		if (a.tempFloat > b.tempFloat) return 1;
		return -1;
	}
}
