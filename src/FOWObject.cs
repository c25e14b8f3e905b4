/*
 * Polls the fog system at random 0.075 to 0.125 second intervals once loading is done. It
 * classifies the object as Visible, Stale (explored but not visible) or Hidden. Each change is
 * broadcast as _OnVisibilityChange through this object and its children. LateUpdate does nothing
 * until the first UpdateNow, which _OnPlacement schedules 0.1 seconds later. That first update
 * always broadcasts, flagged initial. Loading rebroadcasts the saved state as initial. Without a
 * FOWSystem, the component disables itself.
 */
using UnityEngine;

[DisablePrefabInspector]
public class FOWObject : MonoComponent {
	public bool debug;

	[Save] public FOWVisibility visibility = FOWVisibility.Hidden;

	private float	 nextUpdate;
	private bool	 isVisible;
	private bool	 isExplored;
	private bool	 firstUpdate = true;

	void OnLoadStart(DataSaveObject data) {
		var msg = new VisibilityChange();
		msg.from		= visibility;
		msg.to			= visibility;
		msg.initial		= true;
		BroadcastMessage("_OnVisibilityChange", msg, SendMessageOptions.DontRequireReceiver);
	}

	void _OnPlacement() {
		Invoke("UpdateNow", 0.1f);
	}

	void LateUpdate() {
		if (Loading.loadComplete == false)
			return;
		if (firstUpdate == true)
			return;
		if (nextUpdate < Time.time) {
			UpdateNow();
		}
	}

	void UpdateNow() {
		nextUpdate = Time.time + Random.Range(0.075f, 0.125f);

		if (FOWSystem.use == null) {
			enabled = false;
			return;
		}

		isVisible = FOWSystem.use.IsVisible(transform.position, isVisible);
		isExplored = FOWSystem.use.IsExplored(transform.position);

		FOWVisibility newVisibility = FOWVisibility.Hidden;
		if (isVisible)
			newVisibility = FOWVisibility.Visible;
		if (!isVisible && isExplored)
			newVisibility = FOWVisibility.Stale;

		if (newVisibility == visibility && !firstUpdate)
			return;

		var msg = new VisibilityChange();
		msg.from		= visibility;
		msg.to			= newVisibility;
		msg.initial		= firstUpdate;
		// After this, repeat polls broadcast only on an actual change.
		firstUpdate		= false;

		BroadcastMessage("_OnVisibilityChange", msg);

		visibility = newVisibility;
	}
}
