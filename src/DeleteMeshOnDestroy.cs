using UnityEngine;

/// <summary>
/// Owns a mesh made at runtime (a baked corpse) and destroys it with the object.
/// </summary>
public class DeleteMeshOnDestroy : MonoComponent
{
	public Mesh mesh;

	void OnDestroy()
	{
		if (this.mesh)
			Destroy(this.mesh);
	}
}
