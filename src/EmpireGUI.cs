/*
 * Shared UI singleton that holds the player cursor, the UI prefabs, the isDragging and
 * allowCameraMovement flags read by EmpireCamera, and the one active Handler.
 */
using DG.Tweening;
using UnityEngine;

public class EmpireGUI : MonoSingleton<EmpireGUI>
{
	public PlayerCursor cursor;

	[InspectorNote("Prefabs", "")]public bool notePrefabs;
	public IconMission prefabMapIcon;
	public IconMove prefabMoveIcon;
	public Selector prefabSelector;
	public Handler prefabUIFreeCamera;
	public Handler prefabUIMissionInfo;
	public Transform prefabDebugCylinder;
	public Transform prefabFadeToBlack;
	public Spline prefabSpline;

	public bool isDragging;
	public bool allowCameraMovement = true;

	Handler currentHandler;

	/// <summary>
	/// The old handler fades for 0.33 s before destroying itself, so it briefly overlaps the new
	/// instance.
	/// </summary>
	public Handler SwitchToHandler(Handler prefabHandler) {
		if(currentHandler) {
			currentHandler.Remove();
		}
		currentHandler = Instantiate(prefabHandler);

		return currentHandler;
	}
}
