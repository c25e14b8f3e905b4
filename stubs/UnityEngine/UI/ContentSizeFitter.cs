// Engine stand-in: ContentSizeFitter sizes its RectTransform's height from the Text on the same object
// when its layout is set (at once, as the forced layout calls do). Widths are never fitted here.
namespace UnityEngine.UI
{
	public class ContentSizeFitter : EventSystems.UIBehaviour
	{
		public enum FitMode { Unconstrained = 0, PreferredSize = 2 }

		public FitMode verticalFit = FitMode.Unconstrained;

		public virtual void SetLayoutHorizontal()
		{
		}

		public virtual void SetLayoutVertical()
		{
			if (verticalFit != FitMode.PreferredSize) return;
			RectTransform rt = GetComponent<RectTransform>();
			Text text = GetComponent<Text>();
			if (rt == null || text == null) return;
			Vector2 sizeDelta = rt.sizeDelta;
			sizeDelta.y = text.preferredHeight;
			rt.sizeDelta = sizeDelta;
		}
	}
}
