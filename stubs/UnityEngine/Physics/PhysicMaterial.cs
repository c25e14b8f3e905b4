// Engine stand-in: PhysicMaterial (friction used by the contact step) and how two combine.
namespace UnityEngine
{
	public enum PhysicMaterialCombine { Average = 0, Multiply = 1, Minimum = 2, Maximum = 3 }

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
		public float staticFriction = 0.6f;
		public PhysicMaterialCombine frictionCombine = PhysicMaterialCombine.Average;

		public PhysicMaterial() { name = "New PhysicMaterial"; }

		public PhysicMaterial(string name) { this.name = name; }

		// The engine's rule: the higher-ranked combine mode of the two wins (Average < Minimum <
		// Multiply < Maximum).
		internal static float Combine(float a, PhysicMaterialCombine modeA, float b, PhysicMaterialCombine modeB)
		{
			PhysicMaterialCombine mode = Rank(modeA) >= Rank(modeB) ? modeA : modeB;
			switch (mode)
			{
				case PhysicMaterialCombine.Multiply: return a * b;
				case PhysicMaterialCombine.Minimum: return Mathf.Min(a, b);
				case PhysicMaterialCombine.Maximum: return Mathf.Max(a, b);
				default: return (a + b) * 0.5f;
			}
		}

		static int Rank(PhysicMaterialCombine mode)
		{
			switch (mode)
			{
				case PhysicMaterialCombine.Minimum: return 1;
				case PhysicMaterialCombine.Multiply: return 2;
				case PhysicMaterialCombine.Maximum: return 3;
				default: return 0;
			}
		}
	}
}
