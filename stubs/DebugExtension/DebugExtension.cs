// Replacement for DebugExtension: gizmo drawing helpers; nothing is drawn, so they do nothing.
using UnityEngine;

public static class DebugExtension
{
	// A circle of radius around position in the XZ plane.
	public static void DrawCircle(Vector3 position, Color color, float radius = 1f)
	{
	}
}
