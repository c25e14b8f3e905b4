// Scene builder "Empire Turn" (8): loads the campaign, plays a turn on the map, with the energy overlay and the debug panel.
using UnityEngine;

public static class EmpireTurnScene
{
	public static void Build()
	{
		EmpirePrefabs.BuildEmpire(false);
		var overlay = EmpirePrefabs.Make("Energy Overlay", null, typeof(ParticleSystem), typeof(RenderGridEnergy)).GetComponent<RenderGridEnergy>();
		overlay.GetComponent<ParticleSystem>().maxParticles = 20000;
		overlay.GetComponent<ParticleSystem>().enableEmission = false; // only the particles the overlay emits per cell
		overlay.yOffset = 0.3f;
		overlay.particleSize = 0.1f;
		overlay.items = new[] {
			new RenderGridEnergyItem { type = EnergyType.Devotion, color = Color.yellow, clamp = 4 },
			new RenderGridEnergyItem { type = EnergyType.Dissent, color = Color.red, clamp = 4 },
			new RenderGridEnergyItem { type = EnergyType.Population, color = Color.white, clamp = 2, multiply = 0.1f },
		};
		EmpirePrefabs.Make<DebugEmpire>("Empire Debug");
	}
}
