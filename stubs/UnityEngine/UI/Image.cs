// Engine stand-in: UI Image holds its sprite and fill amount.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		float fill = 1f;

		public float fillAmount
		{
			get { return fill; }
			set { fill = value < 0f ? 0f : (value > 1f ? 1f : value); }
		}
	}
}
