// Engine stand-in: Canvas, CanvasGroup and CanvasScaler hold their settings; nothing is drawn.
namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
		public Camera worldCamera;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool overrideSorting;
		public bool pixelPerfect;
		public float planeDistance = 100f;
		public float scaleFactor = 1f;
		public float referencePixelsPerUnit = 100f;

		public bool isRootCanvas
		{
			get
			{
				Transform parent = transform.parent;
				return parent == null || parent.GetComponentInParent<Canvas>() == null;
			}
		}

		public Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				for (Transform t = transform.parent; t != null; t = t.parent)
				{
					Canvas c = t.GetComponent<Canvas>();
					if (c != null) root = c;
				}
				return root;
			}
		}
	}

	public class CanvasGroup : Behaviour
	{
		float groupAlpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;

		public float alpha
		{
			get { return groupAlpha; }
			set { groupAlpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
		}
	}
}

namespace UnityEngine.UI
{
	public class CanvasScaler : EventSystems.UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
		public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

		public ScaleMode uiScaleMode = ScaleMode.ConstantPixelSize;
		public Vector2 referenceResolution = new Vector2(800f, 600f);
		public ScreenMatchMode screenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
		public float matchWidthOrHeight;
		public float scaleFactor = 1f;
		public float referencePixelsPerUnit = 100f;
	}
}
