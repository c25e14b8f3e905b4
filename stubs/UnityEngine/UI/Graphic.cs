// Engine stand-in: the base of the UI components (UIBehaviour, Graphic, MaskableGraphic). A Graphic
// holds its colour; nothing is drawn.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : EventSystems.UIBehaviour
	{
		Color graphicColor = new Color(1f, 1f, 1f, 1f);

		public virtual Color color
		{
			get { return graphicColor; }
			set { graphicColor = value; }
		}

		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
