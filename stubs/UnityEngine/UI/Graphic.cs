// Engine stand-in: the base of the UI components (UIBehaviour, Graphic, MaskableGraphic). A Graphic
// holds its colour and material; nothing is drawn, cross-fades take effect at once.
using System;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : EventSystems.UIBehaviour
	{
		static Material defaultUIMaterial;

		Color graphicColor = new Color(1f, 1f, 1f, 1f);
		Material graphicMaterial;
		public bool raycastTarget = true;

		public virtual Color color
		{
			get { return graphicColor; }
			set { graphicColor = value; }
		}

		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

		public static Material defaultGraphicMaterial
		{
			get
			{
				if (defaultUIMaterial == null)
				{
					defaultUIMaterial = new Material(Shader.Find("UI/Default"));
					defaultUIMaterial.name = "Default UI Material";
				}
				return defaultUIMaterial;
			}
		}

		public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }

		public virtual Material material
		{
			get { return graphicMaterial != null ? graphicMaterial : defaultMaterial; }
			set { graphicMaterial = value; }
		}

		public virtual Texture mainTexture { get { return null; } }

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			Color c = color;
			c.a = alpha;
			color = c;
		}

		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			Color c = targetColor;
			if (!useAlpha) c.a = color.a;
			color = c;
		}

		public virtual void SetAllDirty() { }
		public virtual void SetLayoutDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void SetNativeSize() { }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable = true;
	}
}
