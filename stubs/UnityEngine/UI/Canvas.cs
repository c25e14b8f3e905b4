// Engine stand-in: Canvas and CanvasGroup hold their settings; nothing is drawn.
namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1 }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
		public Camera worldCamera;
	}

	public class CanvasGroup : Behaviour
	{
		float groupAlpha = 1f;
		public bool interactable = true;

		public float alpha
		{
			get { return groupAlpha; }
			set { groupAlpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
		}
	}
}
