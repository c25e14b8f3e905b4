using UnityEngine;

/// <summary>
/// Marks a bone of the ragdoll. Biped gives it a body of this mass (and a sphere of this radius
/// when it has no collider) and joins it to the nearest body part above it.
/// </summary>
public class BodyPart : MonoComponent
{
	public float mass = 1.0f;
	public float radius = 0.1f;
}
