// Scene builder "Empire Setup" (7), and "Empire Setup Develop" (9) with the step overlay: generates and saves a new campaign.
using UnityEngine;

public static class EmpireSetupScene
{
	/// <summary>
	/// Plain setup: develop stays false, so there is no step overlay and saves are not written as
	/// raw JSON.
	/// </summary>
	public static void Build() { Build(false); }

	/// <summary>
	/// Develop setup, registered as "Empire Setup Develop": the same scene with the step overlay,
	/// and saves written as raw JSON.
	/// </summary>
	public static void BuildDevelop() { Build(true); }

	static void Build(bool develop)
	{
		EmpirePrefabs.BuildEmpire(true);
		var setup = EmpirePrefabs.Make<EmpireSetup>("Empire Setup");
		// The one develop flag sets both the setup's step mode and the save format, so the two
		// always change together.
		setup.develop = develop;
		// A layer mask holding only the Ground bit; the lake splat below sits on that same layer.
		setup.mask = 1 << Layers.Ground;
		EmpirePrefabs.saves.saveRawJSON = develop;

		// Layouts: the lake (a splat the setup copies), the city zones and the marker zones.
		var layouts = new GameObject("Layouts");
		var lake = EmpirePrefabs.Make("Lake", layouts.transform, typeof(Layout), typeof(LayoutCell));
		lake.GetComponent<LayoutCell>().cellType = CellType.Water;
		var splat = EmpirePrefabs.Make<BoxCollider>("Splat", lake.transform);
		splat.size = new Vector3(1f, 1f, 0.1f);
		splat.gameObject.layer = Layers.Ground;
		// Turning 90 degrees about x lays the thin box flat, and the scale makes it a splat 6 m by
		// 6 m on the ground and 0.1 m tall.
		splat.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
		splat.transform.localScale = new Vector3(6f, 6f, 1f);
		setup.firstLakeSplat = splat.transform;

		// The capital's zone is a strip 30 m wide and 8 m deep, x from -15 to 15 and z from 9 to
		// 17; the valley zone covers almost the whole map.
		var capital = Zone("Capital Zone", layouts, "Zone Cities", 2, -15f, 9f, 15f, 17f).AddComponent<LayoutCity>();
		// Each failed try uses up a city of the list, so the capital is listed once per try.
		var tenochtitlan = EmpirePrefabs.Prefab<City>("Cities/Tenochtitlan");
		capital.cities = new[] { tenochtitlan, tenochtitlan, tenochtitlan, tenochtitlan };
		var valley = Zone("Valley Zone", layouts, "Zone Cities", 1, -20f, -17f, 20f, 17f).AddComponent<LayoutCity>();
		// Seven candidate cities under "Cities/", in this order, against a limit of 4.
		valley.cities = System.Array.ConvertAll(new[] { "Texcoco", "Tlacopan", "Chalco", "Coyoacan", "Culhuacan", "Xochimilco", "Azcapotzalco" }, n => EmpirePrefabs.Prefab<City>("Cities/" + n));
		valley.limit = 4;
		var temples = Zone("Temple Zone", layouts, "Zone Markers", 2, -19f, -16f, 19f, 16f).AddComponent<LayoutMarker>();
		temples.markers = new[] { EmpirePrefabs.Prefab<Marker>("Markers/Temple"), EmpirePrefabs.Prefab<Marker>("Markers/Shrine") };
		temples.amount = new DiceRandom { count = 2, sides = 3, bonus = 1 };
		// Temples take a check of kind All on one state; camps below take a check of kind Any over
		// two neighbour states.
		temples.cellRequirement = EmpirePrefabs.Check(StateRequirement.All, "_Cell Type Land");
		temples.randomName = new[] { "Temple of the Sun", "Temple of the Moon", "Temple of the Rain" };
		temples.minimumSpacing = 4f;
		var camps = Zone("Camp Zone", layouts, "Zone Markers", 1, -19f, -16f, 19f, 16f).AddComponent<LayoutMarker>();
		camps.markers = new[] { EmpirePrefabs.Prefab<Marker>("Markers/Rebel Camp") };
		camps.amount = new DiceRandom { count = 1, sides = 2, bonus = 1 };
		camps.cellRequirement = EmpirePrefabs.Check(StateRequirement.Any, "Neighbor Type Forest", "Neighbor Type Mountain");
		camps.minimumSpacing = 5f;

		var text = EmpirePrefabs.Make("Generating", null, typeof(TypogenicText), typeof(SetupText));
		text.GetComponent<TypogenicText>().Text = "Generating";
		// The overlay is given five colours, the first one clear, and up to 6000 particles.
		var overlay = EmpirePrefabs.Make("Cell Type Overlay", null, typeof(ParticleSystem), typeof(RenderGridType)).GetComponent<RenderGridType>();
		overlay.GetComponent<ParticleSystem>().maxParticles = 6000;
		overlay.GetComponent<ParticleSystem>().enableEmission = false; // only the particles the overlay emits per cell
		overlay.colors = new[] { Color.clear, Color.green, Color.blue, Color.gray, new Color(0f, 0.4f, 0f) };
		overlay.yOffset = 0.2f;
		overlay.particleSize = 0.5f;
		// The setup switches these off once it finishes: the layouts, the text and the overlay.
		setup.deactivateWhenFinished = new[] { layouts, text, overlay.gameObject };
	}

	// A layout zone: a flat rectangle mesh that random points are picked on.
	static GameObject Zone(string name, GameObject parent, string tag, int priority, float x0, float z0, float x1, float z1)
	{
		var zone = EmpirePrefabs.Make(name, parent.transform, typeof(Layout), typeof(MeshFilter));
		zone.tag = tag;
		zone.GetComponent<Layout>().priority = priority;
		var mesh = new Mesh();
		// Four corners at height zero, in order (x0,z0), (x1,z0), (x1,z1), (x0,z1).
		mesh.vertices = new[] { new Vector3(x0, 0f, z0), new Vector3(x1, 0f, z0), new Vector3(x1, 0f, z1), new Vector3(x0, 0f, z1) };
		// Both triangles wind clockwise seen from above, so the quad faces up.
		mesh.triangles = new[] { 0, 2, 1, 0, 3, 2 };
		zone.GetComponent<MeshFilter>().sharedMesh = mesh;
		return zone;
	}
}
