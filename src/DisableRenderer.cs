using UnityEngine;

/// <summary>
/// Hides the renderer on this object. Character leaves such renderers out of its list, so
/// SetVisible never shows them again.
/// </summary>
public class DisableRenderer : MonoComponent
{
	void Awake()
	{
		Renderer r = this.GetComponent<Renderer>();
		if (r)
			r.enabled = false;
	}
}
