// Engine stand-in: Renderer, MeshRenderer, SkinnedMeshRenderer and MeshFilter. They hold their
// materials and meshes (reading `material` makes the per-renderer copy, as the engine does); nothing
// is drawn.
using System;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] slots = new Material[0];
		public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
		public bool receiveShadows = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";

		// Which slots already hold this renderer's own copy.
		[NonSerialized] bool[] instanced = new bool[0];

		public bool isVisible { get { return false; } }

		public Material sharedMaterial
		{
			get { return slots.Length > 0 ? slots[0] : null; }
			set { SetSlot(0, value, false); }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])slots.Clone(); }
			set
			{
				slots = value == null ? new Material[0] : (Material[])value.Clone();
				instanced = new bool[slots.Length];
			}
		}

		// Reading makes a copy named "<name> (Instance)" the first time; later reads return it.
		public Material material
		{
			get { return Instance(0); }
			set { SetSlot(0, value, true); }
		}

		public Material[] materials
		{
			get
			{
				Material[] result = new Material[slots.Length];
				for (int i = 0; i < result.Length; i++) result[i] = Instance(i);
				return result;
			}
			set
			{
				slots = value == null ? new Material[0] : (Material[])value.Clone();
				instanced = new bool[slots.Length];
				for (int i = 0; i < instanced.Length; i++) instanced[i] = true;
			}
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

		// World bounds of the mesh (MeshFilter or skinned mesh), or an empty box at the position.
		public Bounds bounds
		{
			get
			{
				Mesh mesh = null;
				SkinnedMeshRenderer skinned = this as SkinnedMeshRenderer;
				if (skinned != null) mesh = skinned.sharedMesh;
				else
				{
					MeshFilter filter = GetComponent<MeshFilter>();
					if (filter != null) mesh = filter.sharedMesh;
				}
				if (mesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds local = mesh.bounds;
				Vector3 min = local.min;
				Vector3 max = local.max;
				Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
					world.Encapsulate(transform.TransformPoint(corner));
				}
				return world;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public Transform rootBone;
		public bool updateWhenOffscreen;

		// No skinning is computed: the baked mesh is a copy of the shared mesh's data.
		public void BakeMesh(Mesh mesh)
		{
			if (mesh == null) return;
			if (sharedMesh == null)
			{
				mesh.Clear();
				return;
			}
			mesh.CopyFrom(sharedMesh);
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
