// Engine stand-in: Selectable and Button. A Button's onClick runs when the host clicks the button's
// object by name (through the core's click queue), only while it is interactable.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : EventSystems.UIBehaviour
	{
		static readonly List<Selectable> liveSelectables = new List<Selectable>();

		public bool interactable = true;

		public static List<Selectable> allSelectables { get { return new List<Selectable>(liveSelectables); } }

		internal override void EngineEnable()
		{
			if (!liveSelectables.Contains(this)) liveSelectables.Add(this);
		}

		internal override void EngineDisable()
		{
			liveSelectables.Remove(this);
		}

		// Engine.Reset (tests).
		internal static void InternalReset()
		{
			liveSelectables.Clear();
		}

		// Interactable itself and not blocked by a CanvasGroup above it.
		public virtual bool IsInteractable()
		{
			if (!interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
				{
					if (!group.enabled) continue;
					if (!group.interactable) return false;
				}
			}
			return true;
		}
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// Called by the core for a scripted click: true when a live Button sits on an active object of
		// that name; its onClick runs only when it is interactable.
		internal static bool InternalClick(string objectName)
		{
			foreach (Selectable selectable in allSelectables)
			{
				Button button = selectable as Button;
				if (button == null || button.gameObject.name != objectName || !button.gameObject.activeInHierarchy) continue;
				if (!button.IsInteractable())
				{
					Debug.Log("click " + objectName + ": not interactable");
					return true;
				}
				Debug.Log("click " + objectName);
				try
				{
					button.onClick.Invoke();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				return true;
			}
			return false;
		}
	}
}
