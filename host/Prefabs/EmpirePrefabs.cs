// Prefabs of the empire scenes (tiles, cities, markers, missions, map UI) and the objects both empire scenes hold.
using System;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class EmpirePrefabs
{
	/// <summary>
	/// Template arrays built by Ensure and kept across BuildEmpire calls. database and saves are
	/// replaced on every build.
	/// </summary>
	static Tile[] tiles;
	static City[] cities;
	static Marker[] markers;
	static Mission[] missions;
	static IconMission mapIcon;
	static IconMove moveIcon;
	static Selector selector;
	static Handler freeCamera, missionInfo;
	static Transform fadeToBlack;
	static Spline spline;
	public static Database database;
	public static SaveManager saves;

	/// <summary>
	/// The same helper as CombatPrefabs.Go: with false, a child keeps its local values under the
	/// parent.
	/// </summary>
	public static GameObject Make(string name, Transform parent, params Type[] components)
	{
		var go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	public static T Make<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent, typeof(T)).GetComponent<T>();
	}

	public static T Prefab<T>(string path) where T : MonoComponent
	{
		// Only works after BuildEmpire has set database and filled its items with "Tiles/…",
		// "Cities/…", "Markers/…" or "Missions/…" paths.
		return database.prefabs.GetPrefabForPath<T>(path);
	}

	public static StateCheck Check(StateRequirement requirement, params string[] states)
	{
		return new StateCheck { requirement = requirement, states = states };
	}

	public static TestCriteriaEnergy Energy(EnergyType energy, GreaterEqualLess sign, int value)
	{
		return new TestCriteriaEnergy { energy = energy, sign = sign, value = value };
	}

	// Built once per engine run; an Engine.Reset destroys the assets, so they are built again.
	static void Ensure()
	{
		// The array reference survives a reset, so its first element is tested. Unity reports a
		// destroyed tile as null, which triggers a rebuild.
		if (tiles != null && tiles[0] != null) return;
		using (Engine.Assets()) {
			// The arguments are cell type, priority, random weight, required state and excluded
			// state. Land Dry has weight 8 against 32 for the others, skips city cells, and needs
			// Random energy of at least 60.
			tiles = new[] {
				MakeTile("Land", CellType.Land, 0, 32, null, "_City"),
				MakeTile("Land Dry", CellType.Land, 0, 8, null, "_City", Energy(EnergyType.Random, GreaterEqualLess.GreaterOrEqual, 60)),
				MakeTile("Land Farms", CellType.Land, 1, 32, "_City", null),
				MakeTile("Land Ruins", CellType.Land, 1, 32, "Decoration Ruins", null),
				MakeTile("Land City", CellType.Land, 2, 32, "_City Center", null),
				MakeTile("Water", CellType.Water, 0, 32, null, null),
				MakeTile("Mountain", CellType.Mountain, 0, 32, null, null),
				MakeTile("Forest", CellType.Forest, 0, 32, null, null),
			};
			// Only Tenochtitlan has size 2 and starts with the "Capital" state. The rest are size
			// 1.
			cities = new[] {
				MakeCity("Tenochtitlan", CityType.Tenochtitlan, 2, "Capital"),
				MakeCity("Texcoco", CityType.Empire, 1), MakeCity("Tlacopan", CityType.Empire, 1),
				MakeCity("Chalco", CityType.Neutral, 1), MakeCity("Coyoacan", CityType.Neutral, 1),
				MakeCity("Culhuacan", CityType.Neutral, 1), MakeCity("Xochimilco", CityType.Dissenting, 1),
				MakeCity("Azcapotzalco", CityType.Dissenting, 1),
			};
			// Each marker emits its energy in dice given as count and sides; the temple is 2 dice
			// of 4.
			markers = new[] {
				MakeMarker("Temple", EnergyType.Devotion, 2, 4),
				MakeMarker("Shrine", EnergyType.Devotion, 1, 3),
				MakeMarker("Rebel Camp", EnergyType.Dissent, 2, 3),
			};
			// Only the temple carries an energy packet: 5 Devotion with radii 1 and 2.
			var packet = markers[0].gameObject.AddComponent<EnergyPacket>();
			packet.energy = EnergyType.Devotion;
			packet.amount = 5;
			packet.innerRadius = 1f;
			packet.outerRadius = 2f;

			var raid = MakeMission("Raid", "Fight Raid", 3, true);
			// The raid needs both "_City" and "_Cell Visible", because StateRequirement.All is
			// used.
			raid.gameObject.AddComponent<CriteriaCellState>().requirements = Check(StateRequirement.All, "_City", "_Cell Visible");
			var ambush = MakeMission("Ambush", "Fight Ambush", 2, true);
			ambush.gameObject.AddComponent<CriteriaEmpireState>();
			ambush.gameObject.AddComponent<CriteriaCellState>().requirements = Check(StateRequirement.All, "_Cell Type Forest");
			ambush.gameObject.AddComponent<CriteriaCellEnergy>().tests = new[] { Energy(EnergyType.Random, GreaterEqualLess.GreaterOrEqual, 20) };
			// The pilgrimage runs the raid fight at the village location and needs Devotion of at
			// least 5. Unlike the other two, it can repeat.
			var pilgrimage = MakeMission("Pilgrimage", "Fight Raid", 1, false);
			pilgrimage.location = "Location Village";
			pilgrimage.gameObject.AddComponent<CriteriaCellEnergy>().tests = new[] { Energy(EnergyType.Devotion, GreaterEqualLess.GreaterOrEqual, 5) };
			missions = new[] { raid, ambush, pilgrimage };

			MakeUI();
		}
	}

	static Tile MakeTile(string name, CellType type, int priority, int weight, string required, string notIn, params TestCriteriaEnergy[] energy)
	{
		var tile = Make(name, null, typeof(MeshRenderer), typeof(Tile)).GetComponent<Tile>();
		tile.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		tile.cellType = type;
		tile.priority = priority;
		tile.randomWeight = weight;
		// Left as the field's default when null. Land, for example, has only notInStates set.
		if (required != null) tile.statesRequired = Check(StateRequirement.All, required);
		if (notIn != null) tile.notInStates = Check(StateRequirement.Any, notIn);
		tile.energyRequired = energy;
		return tile;
	}

	static City MakeCity(string name, CityType type, int size, params string[] states)
	{
		var city = Make(name, null, typeof(City), typeof(SaveObject)).GetComponent<City>();
		city.cityName = name;
		city.type = type;
		city.size = size;
		city.location = "Location Village";
		city.initialStates = states;
		return city;
	}

	static Marker MakeMarker(string name, EnergyType energy, int dice, int sides)
	{
		var marker = Make(name, null, typeof(Marker), typeof(MarkerEmitEnergy), typeof(SaveObject)).GetComponent<Marker>();
		marker.type = name;
		var emit = marker.GetComponent<MarkerEmitEnergy>();
		emit.energy = energy;
		emit.amount = new DiceRandom { count = dice, sides = sides };
		return marker;
	}

	static Mission MakeMission(string name, string fight, int priority, bool once)
	{
		var mission = Make(name, null, typeof(Mission), typeof(SaveObject)).GetComponent<Mission>();
		mission.fight = fight;
		mission.priority = priority;
		mission.oncePerGame = once;
		// Every mission is valid for turns 0 to 50 and has a blank 2×2 sprite as its icon.
		mission.validTurns = new IntRange(0, 50);
		mission.icon = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
		return mission;
	}

	static void MakeUI()
	{
		mapIcon = Make<IconMission>("Map Icon");
		// The icon's images sit on a child canvas that faces the camera.
		var canvas = Make("Canvas", mapIcon.transform, typeof(Canvas), typeof(CanvasGroup), typeof(CameraFacingBillboard));
		mapIcon.canvas = canvas.GetComponent<Canvas>();
		mapIcon.groupAll = canvas.GetComponent<CanvasGroup>();
		mapIcon.imageBorder = Make<Image>("Border", canvas.transform);
		mapIcon.imageIcon = Make<Image>("Icon", canvas.transform);
		mapIcon.imageQuestion = Make<Image>("Question", canvas.transform);
		mapIcon.groupStars = Make<CanvasGroup>("Stars", canvas.transform);

		moveIcon = Make<IconMove>("Move Icon");
		moveIcon.root = Make("Root", moveIcon.transform, typeof(RectTransform)).GetComponent<RectTransform>();

		selector = Make("Selector", null, typeof(Canvas), typeof(Selector)).GetComponent<Selector>();
		selector.moveCameraToSelection = true;
		selector.groupAll = Make<CanvasGroup>("All", selector.transform);
		selector.panel = selector.groupAll.transform;
		selector.groupLeft = Make<CanvasGroup>("Left", selector.panel);
		selector.groupRight = Make<CanvasGroup>("Right", selector.panel);
		selector.textPrefix = Make<Text>("Prefix", selector.panel);
		selector.textCurrent = Make<Text>("Current", selector.panel);

		// Free camera: height 3, no blur, camera movement allowed. Mission info: height 2, blur,
		// no camera movement.
		freeCamera = MakeHandler("UI Free Camera", 3f, false, true);
		freeCamera.gameObject.AddComponent<OverlayFreeCamera>();
		missionInfo = MakeHandler("UI Mission Info", 2f, true, false);
		var info = missionInfo.gameObject.AddComponent<UIMissionInfo>();
		info.header = Make<Text>("Header", missionInfo.transform);
		// Each row template has a header text and a body text that grows to its preferred height.
		info.templateTextPair = Make("Text Pair", missionInfo.transform, typeof(RectTransform)).GetComponent<RectTransform>();
		Make("Info Header", info.templateTextPair, typeof(RectTransform), typeof(Text));
		var fitter = Make("Info Text", info.templateTextPair, typeof(RectTransform), typeof(Text), typeof(ContentSizeFitter)).GetComponent<ContentSizeFitter>();
		fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

		var fade = Make("Fade To Black", null, typeof(Canvas), typeof(Image), typeof(SimpleImageFadeDelay)).GetComponent<SimpleImageFadeDelay>();
		fade.GetComponent<Image>().color = Color.black;
		// Fades to full opacity of black in 0.5.
		fade.fadeTo = 1f;
		fade.fadeTime = 0.5f;
		fadeToBlack = fade.transform;
		spline = Make("Spline", null, typeof(Spline), typeof(SplineMesh)).GetComponent<Spline>();
	}

	static Handler MakeHandler(string name, float height, bool blur, bool cameraMoves)
	{
		var handler = Make(name, null, typeof(Canvas), typeof(CanvasGroup), typeof(Handler)).GetComponent<Handler>();
		handler.mainCanvas = handler.GetComponent<CanvasGroup>();
		// Every handler starts fully transparent.
		handler.mainCanvas.alpha = 0f;
		handler.startingHeight = height;
		handler.blurCamera = blur;
		handler.allowCameraMovement = cameraMoves;
		return handler;
	}

	/// <summary>
	/// The objects both empire scenes hold: database, grid, simulation, saves, fog, game, map GUI and camera rig.
	/// </summary>
	public static EmpireGame BuildEmpire(bool disableGame)
	{
		Ensure();
		// A new Database is made on each call and filled from the cached templates, so the prefab
		// paths and lists are rebuilt every time.
		var db = database = Make<Database>("Database");
		var items = db.prefabs.items;
		foreach (var tile in tiles) {
			db.tiles.all.Add(tile);
			items.Add(new PrefabDatabaseItem { path = "Tiles/" + tile.name, prefab = tile });
		}
		foreach (var city in cities) items.Add(new PrefabDatabaseItem { path = "Cities/" + city.name, prefab = city });
		foreach (var marker in markers) items.Add(new PrefabDatabaseItem { path = "Markers/" + marker.name, prefab = marker });
		foreach (var mission in missions) {
			db.missions.all.Add(mission);
			items.Add(new PrefabDatabaseItem { path = "Missions/" + mission.name, prefab = mission });
		}
		// The names match the missions' fight and location strings, and map them to build indices
		// 10, 11 and 20.
		db.scenes.items.Add(new SceneDatabaseItem { name = "Fight Raid", buildIndex = 10 });
		db.scenes.items.Add(new SceneDatabaseItem { name = "Fight Ambush", buildIndex = 11 });
		db.scenes.items.Add(new SceneDatabaseItem { name = "Location Village", buildIndex = 20 });

		Make<Grid>("Grid");
		Make<EmpireSimulation>("Empire Simulation");
		saves = Make<SaveManager>("Save Manager");
		Make<FOWSystem>("Fog Of War");
		var game = Make("Empire Game", null, typeof(State), typeof(EmpireGame)).GetComponent<EmpireGame>();
		game.disable = disableGame;
		game.debug = true;

		var gui = Make("Empire GUI", null, typeof(PlayerCursor), typeof(EmpireGUI)).GetComponent<EmpireGUI>();
		gui.cursor = gui.GetComponent<PlayerCursor>();
		gui.prefabMapIcon = mapIcon;
		gui.prefabMoveIcon = moveIcon;
		gui.prefabSelector = selector;
		gui.prefabUIFreeCamera = freeCamera;
		gui.prefabUIMissionInfo = missionInfo;
		gui.prefabFadeToBlack = fadeToBlack;
		gui.prefabSpline = spline;

		var rig = Make<EmpireCamera>("Empire Camera");
		// The rig starts 4 up and 6 back. It is kept within x −22..22 and z −20..18.5.
		rig.transform.position = new Vector3(0f, 4f, -6f);
		rig.xMin = -22f; rig.xMax = 22f;
		rig.zMin = -20f; rig.zMax = 18.5f;
		// The slide curve falls linearly from 0 at 0 to −1 at 1.
		rig.curveSlide = AnimationCurve.Linear(0f, 0f, 1f, -1f);
		var cam = Make("Camera", rig.transform, typeof(Camera), typeof(BlurOptimized));
		// The "MainCamera" tag makes this camera Camera.main. It looks down at 60 degrees.
		cam.tag = "MainCamera";
		cam.transform.localEulerAngles = new Vector3(60f, 0f, 0f);
		rig.blur = cam.GetComponent<BlurOptimized>();
		// The blur starts off.
		rig.blur.enabled = false;
		return game;
	}
}
