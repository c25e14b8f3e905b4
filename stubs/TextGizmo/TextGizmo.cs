// Replacement for TextGizmo: draws text labels in the gizmo pass; nothing is drawn, so DrawText does nothing.
using UnityEngine;

public class TextGizmo
{
	static TextGizmo instance;

	public static TextGizmo Instance
	{
		get
		{
			if (instance == null) instance = new TextGizmo();
			return instance;
		}
	}

	public void DrawText(Camera camera, Vector3 position, string text)
	{
	}
}
