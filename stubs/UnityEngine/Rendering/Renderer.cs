// Engine stand-in: Renderer, MeshRenderer, SkinnedMeshRenderer and MeshFilter. They hold their
// materials and meshes (reading `material` makes the per-renderer copy, as the engine does); nothing
// is drawn.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] slots = new Material[0];

		// Which slots already hold this renderer's own copy.
		[NonSerialized] bool[] instanced = new bool[0];

		public Material sharedMaterial
		{
			get { return slots.Length > 0 ? slots[0] : null; }
			set { SetSlot(0, value, false); }
		}

		// Reading makes a copy named "<name> (Instance)" the first time; later reads return it.
		public Material material
		{
			get { return Instance(0); }
			set { SetSlot(0, value, true); }
		}

		Material Instance(int slot)
		{
			if (slot >= slots.Length) return null;
			Material shared = slots[slot];
			if (shared == null) return null;
			if (instanced.Length != slots.Length) Array.Resize(ref instanced, slots.Length);
			if (!instanced[slot])
			{
				Material copy = new Material(shared);
				copy.name = shared.name + " (Instance)";
				slots[slot] = copy;
				instanced[slot] = true;
			}
			return slots[slot];
		}

		void SetSlot(int slot, Material value, bool owned)
		{
			if (slots.Length <= slot) Array.Resize(ref slots, slot + 1);
			if (instanced.Length != slots.Length) Array.Resize(ref instanced, slots.Length);
			slots[slot] = value;
			instanced[slot] = owned;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		// No skinning is computed, and no shared mesh is ever set: the baked mesh is empty.
		public void BakeMesh(Mesh mesh)
		{
			if (mesh != null) mesh.Clear();
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		[NonSerialized] bool owned;

		// Reading makes a copy of the shared mesh the first time (named "<name> Instance").
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null)
				{
					sharedMesh = new Mesh();
					owned = true;
				}
				else if (!owned)
				{
					Mesh copy = new Mesh();
					copy.CopyFrom(sharedMesh);
					copy.name = sharedMesh.name + " Instance";
					sharedMesh = copy;
					owned = true;
				}
				return sharedMesh;
			}
			set
			{
				sharedMesh = value;
				owned = true;
			}
		}
	}
}
