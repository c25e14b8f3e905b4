/*
 * Chooses among Selectables by closeness to the camera's ground center. SelectFrom creates the
 * prefab and hands it the list and a callback. Update selects the nearest one when it is near
 * screen center, bumpers cycle through the list, and Action1 sends the choice to the notify object
 * and fades out. On destruction it sends _SelectExit to the current selection and destroys each
 * Selectable, or its game object.
 */
using DG.Tweening;
using UnityEngine;

public partial class Selector : MonoComponent
{
	/// <summary>
	/// PercentFromCenter thresholds at camera heights 0 and 5 respectively; selection is also
	/// dropped above maxHeight.
	/// </summary>
	public float percentIn = 0.6f;
	public float percentOut = 0.2f;
	public float maxHeight = 4.0f;
	public Vector3 offset = new Vector3(0.0f, 3.0f, 0.0f);

	[InspectorNote("Selection Options", "")]
	public bool noteSelection;
	public bool destroyGameObjectOnCleanup;

	[InspectorNote("Camera Options", "")]
	public bool noteSettings;
	public bool moveCameraToSelection;

	[InspectorNote("Setup Links", "Links inside of prefab")]
	public bool noteSetup;
	public UnityEngine.UI.Text textCurrent;
	public UnityEngine.UI.Text textPrefix;
	public CanvasGroup groupLeft;
	public CanvasGroup groupRight;
	public CanvasGroup groupAll;
	public Transform panel;

	[InspectorNote("Internal", "")]
	public bool noteInternal;
	public Selectable selected;
	public int index;

	protected GameObject notifyObject;
	protected string notifyFunction;
	protected Selectable[] selectables;

	public static Selector SelectFrom(Selectable[] selectables, string prefix, GameObject notifyObject, string notifyFunction = "_SelectorPicked")
	{
		// The fields are set right after instantiation and before Start runs, so Start and Update
		// see the list.
		var newSelector = Instantiate(MonoSingleton<EmpireGUI>.use.prefabSelector).GetComponent<Selector>();

		newSelector.selectables = selectables;

		newSelector.notifyObject = notifyObject;
		newSelector.notifyFunction = notifyFunction;
		newSelector.textPrefix.text = prefix;

		return newSelector;
	}

	void Start()
	{
		// An empty list is logged here; Update then finds no closest and does nothing.
		if(selectables.Length == 0) {
			Debug.LogError("Selector has 0 Selectables!", this);
			return;
		}

		groupAll.alpha = 0;
	}

	void OnDestroy()
	{
		if(selected) {
			selected.SendMessage("_SelectExit", SendMessageOptions.DontRequireReceiver);
		}

		// Without destroyGameObjectOnCleanup, only the Selectable component is removed.
		foreach(var selectable in selectables) {
			if(destroyGameObjectOnCleanup && selectable.gameObject) {
				Destroy(selectable.gameObject);
			}
			else {
				Destroy(selectable);
			}
		}
	}

	void Update()
	{
		// find closest
		Selectable closest = null;
		float closestDist = float.PositiveInfinity;
		foreach(var selectable in selectables) {
			// Squared distance gives the same ordering without a square root.
			var dist = (selectable.center.position - MonoSingleton<EmpireCamera>.use.WorldPosition).sqrMagnitude;
			if(dist < closestDist) {
				closest = selectable;
				closestDist = dist;
			}
		}
		if(closest == null) return;

		// calculate if a selection should be made
		float percentFromCenter = MonoSingleton<EmpireCamera>.use.PercentFromCenter(closest.center.position);
		float percentSelect = Helpers.RemapRange(MonoSingleton<EmpireCamera>.use.WorldHeight, 0.0f, 5.0f, percentIn, percentOut);

		// Hysteresis: with a threshold of 0.4, selection happens below 0.36 and is dropped above
		// 0.44, and values between keep the current state; off-screen (-1) always unselects.
		if(percentFromCenter < 0 || percentFromCenter > percentSelect * 1.1f || MonoSingleton<EmpireCamera>.use.WorldHeight > maxHeight) {
			Unselect();
		}
		else if(selected != closest && percentFromCenter < percentSelect * 0.9f) {
			Select(closest);
		}
	}

	void LateUpdate()
	{
		// Cycling needs more than one entry.
		if(selectables.Length > 1) {
			if(InControl.InputManager.ActiveDevice.LeftBumper.WasPressed) {
				Prev();
			}
			if(InControl.InputManager.ActiveDevice.RightBumper.WasPressed) {
				Next();
			}
		}
		if(InControl.InputManager.ActiveDevice.Action1.WasPressed) {
			Pick();
		}
	}

	void Pick()
	{
		if(notifyObject) {
			// Sends the current selection, which is null if nothing is selected.
			notifyObject.SendMessage(notifyFunction, selected);
		}

		groupAll.DOFade(0.0f, 0.33f).SetEase(Ease.InOutSine).OnComplete(() => {
			Destroy(gameObject);
		});
	}

	void Prev()
	{
		SelectOffset(-1);
	}

	void Next()
	{
		SelectOffset(1);
	}

	void SelectOffset(int indexOffset)
	{
		// Wraps both ways: index 0 with -1 becomes Length - 1, and index 2 of 3 with +1 becomes 3
		// % 3 = 0.
		var newIndex = index + indexOffset;
		if(newIndex < 0) newIndex += selectables.Length;

		newIndex %= selectables.Length;

		Select(selectables[newIndex]);
	}

	[InspectorButton()]
	void ResetCurrent()
	{
		Select(selected);
	}
}
