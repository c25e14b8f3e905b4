// Engine stand-in: ContentSizeFitter sizes its RectTransform from the Text on the same object when
// its layout is set (at once, as the forced layout calls do).
namespace UnityEngine.UI
{
	public class ContentSizeFitter : EventSystems.UIBehaviour
	{
		public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }

		public FitMode horizontalFit = FitMode.Unconstrained;
		public FitMode verticalFit = FitMode.Unconstrained;

		public virtual void SetLayoutHorizontal()
		{
			Fit(0, horizontalFit);
		}

		public virtual void SetLayoutVertical()
		{
			Fit(1, verticalFit);
		}

		void Fit(int axis, FitMode mode)
		{
			if (mode == FitMode.Unconstrained) return;
			RectTransform rt = GetComponent<RectTransform>();
			Text text = GetComponent<Text>();
			if (rt == null || text == null) return;
			float size;
			if (axis == 0) size = mode == FitMode.PreferredSize ? text.preferredWidth : text.minWidth;
			else size = mode == FitMode.PreferredSize ? text.preferredHeight : text.minHeight;
			Vector2 sizeDelta = rt.sizeDelta;
			if (axis == 0) sizeDelta.x = size;
			else sizeDelta.y = size;
			rt.sizeDelta = sizeDelta;
		}
	}
}
