/*
 * Move-destination icon. On Start it collects Mission components within 3 units through Grid.
 * Selecting it starts a looping punch scale, builds and debug-draws a path from the source
 * marker's cell to the target cell, and sends _RangeEnter to those missions; deselecting undoes
 * each step.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class IconMove : MonoComponent
{
	public Cell to;
	public Marker from;
	public RectTransform root;
	Tween tweenSelected;

	#region Internal
	[InspectorNote("Internal", "")]public bool noteInternal;
	#endregion

	public CellList path;
	public List<Mission> nearbyEvents = new List<Mission>();

	void Start()
	{
		var nearby = MonoSingleton<Grid>.use.GetNearestMarkers("Mission", transform.position, 3.0f);
		foreach(var mark in nearby) {
			nearbyEvents.Add(mark.GetComponent<Mission>());
		}
	}

	void _SelectEnter()
	{
		// The loop count just keeps the punch running; _SelectExit kills it with complete true so
		// the scale ends at its final value.
		tweenSelected = root.DOPunchScale(new Vector3(0.0f, 0.2f, 0.0f), 0.4f, 2).SetLoops(100000);

		path = MonoSingleton<Grid>.use.GetPath(from.cell, to, false);
		path.DebugRenderCreate();

		foreach(var nearby in nearbyEvents) {
			nearby.BroadcastMessage("_RangeEnter", SendMessageOptions.DontRequireReceiver);
		}
	}

	void _SelectExit()
	{
		tweenSelected.Kill(true);

		path.DebugRenderDelete();
		// Cleared so the gizmo drawing stops showing the path.
		path = null;

		foreach(var nearby in nearbyEvents) {
			nearby.BroadcastMessage("_RangeExit", SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnDrawGizmos()
	{
		if(path != null) {
			path.DebugGizmos();
		}
		foreach(var nearby in nearbyEvents) {
			Gizmos.color = Color.green;
			Gizmos.DrawLine(transform.position, nearby.transform.position);
		}
	}
}
