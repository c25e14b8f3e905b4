using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Oversees the procedural generation of the map grid, regions, cities, and terrain.
/// </summary>
public class EmpireSetup : MonoComponent {


	//--------------------------------------------------------------------------------------------------
	// SETUP REFERENCES
	//--------------------------------------------------------------------------------------------------

	public bool develop;

	[InspectorNote("Terrain Setup", "Grid/cell setup")]
	public bool noteLand;
	public LayerMask mask;
	public Transform firstLakeSplat;
	public Transform prefabForestSplat;

	[InspectorNote("City Setup", "Place our cities")]
	public bool noteCities;

	[InspectorNote("Marker Setup", "Events/etc")]
	public bool noteMarkers;
	public DebugPlaceMarker[] debugMarkers;

	public GameObject[] deactivateWhenFinished;

	public float minimumDistance = 6;


	//--------------------------------------------------------------------------------------------------
	// EXECUTION: MAIN
	//--------------------------------------------------------------------------------------------------

	// For debug purposes, the Empire Setup has an overlay that records a textual record of what is happening
	List<string> output = new List<string>();
	string currentStep = string.Empty;

	/// <summary>
	/// Waits a second, then until the grid reports ready, since every later step reads
	/// Grid.use.allCells and neighbor lists.
	/// </summary>
	IEnumerator Start() {
		yield return new WaitForSeconds(1);
		while (!Grid.isReady) {
			yield return null;
		}
		// Initialize
		EmpireSimulation.use.InitializeRandom();
		// The Step function is used to track progress
		yield return StartCoroutine(Step("GRID SETUP"));
		// The lake occupies most of the empire, so it needs to be established first
		yield return StartCoroutine(Step("LAKE SETUP"));
		// The lake splats must be in place before SetupCells, because SetupCells raycasts down
		// onto them to decide each cell's type.
		yield return StartCoroutine(SetupLake());

		// Apply cell types
		yield return StartCoroutine(Step("CELL SETUP"));
		// Cell types must be set before mountains, forests and cities, which all pick cells by
		// type (Land, Water, Mountain).
		yield return StartCoroutine(SetupCells());

		// Construct mountains, which will raise the surrounding region 
		yield return StartCoroutine(Step("MOUNTAIN SETUP"));
		// Mountains run before forests so that forests are placed only on land that mountains have
		// not taken.
		yield return StartCoroutine(SetupMountains());

		// Place trees as patches of land cells
		yield return StartCoroutine(Step("FOREST SETUP"));
		yield return StartCoroutine(SetupForests());

		// Place cities and determine their level
		yield return StartCoroutine(Step("CITY SETUP"));
		// Cities run before markers so that marker spacing and cell requirements see the finished
		// terrain and city markers.
		yield return StartCoroutine(SetupCities());

		// Now that terrain and cities are set up, let the machines do their thang
		// (marker requirements read these states)
		yield return StartCoroutine(SetupCellPermanentStates());

		// Deliver markers
		yield return StartCoroutine(Step("MARKER SETUP"));
		yield return StartCoroutine(SetupMarkers());

		// Decorate the map with some Stuff
		yield return StartCoroutine(Step("DECORATION"));
		yield return StartCoroutine(SetupDecoration());

		// Run a simulation so that global settings are at prime position
		EmpireSimulation.use.Simulate(0, 30);

		// Refresh markers
		if (develop){
			foreach (Cell cell in Grid.use.allCells){
				cell.RefreshTile();
			}
		}

		// Done!
		yield return StartCoroutine(Step("FINISHED"));

		// Save a position file for this point in the game, for prototyping from this point
		SaveManager.use.SaveNewGame();

		// Remove debug terrain UI
		yield return null;
		yield return new WaitForSeconds(1);
		if (develop){
			foreach(GameObject go in deactivateWhenFinished){
				go.SetActive(false);
			}
		}

		if (!develop){
			Loading.TransitionToLevel("Empire Turn");
		}
	}

	/// <summary>
	/// Runs after every terrain change, so the neighbor tags match the final cell types. Each cell
	/// with at least one neighbor of a type gets two tags, e.g. "Neighbor Type Mountain" and
	/// "Neighbor Type Mountain 2".
	/// </summary>
	IEnumerator SetupCellPermanentStates() {
		foreach (Cell cell in Grid.use.allCells) {
			cell.CalculateStates();
			// Add state tag for neighbors
			CellList neighbors = cell.neighbors;
			for (int i = 0; i < CellTypes.all.Length; i++) {
				CellType type = CellTypes.all[i];
				int count = neighbors.CountType(type);
				if (count > 0) {
					cell.state.Add("Neighbor Type " + type);
					cell.state.Add("Neighbor Type " + type + " " + count);
				}
			}
		}
		if (develop) {
			yield return null;
		}
	}
	/// <summary>
	/// Depends on the neighbor tags from SetupCellPermanentStates, so it must run after that step.
	/// Assumes at least 10 land cells border a mountain; fewer throws when indexing the list.
	/// </summary>
	IEnumerator SetupDecoration() {
		List<Cell> land = Grid.use.GetCells(CellType.Land);
		land.Shuffle();
		// Shuffling before filtering keeps the order random, so taking the first 10 picks 10
		// random qualifying cells.
		land.RemoveAll(o => !o.state.Is("Neighbor Type Mountain"));
		for (int i = 0; i < 10; i++) {
			Cell cell = land[i];
			cell.state.Add("Decoration Ruins");
		}
		if (develop) {
			yield return null;
		}
	}
	/// <summary>
	/// Places 10 forests, each seeded on a land cell whose whole radius-3 neighborhood is land. The
	/// loop retries until that holds, so a map with no such spot never ends.
	/// </summary>
	IEnumerator SetupForests() {
		int total = 10;
		for (int c = 0; c < total; c++) {
			bool placed = false;
			Debug.Log("Placing forest #" + c);
			while (!placed) {
				// Find a random land cell
				CellType startType = CellType.Land;
				Cell test = Grid.use.GetRandomCell(startType);
				Debug.Log("Try to place at: " + test.name);
				List<Cell> nearby = Grid.use.GetNeighbors(test, 3);
				nearby.RemoveAll(o => o.cellType == CellType.Land);
				if (nearby.Count > 0) {
					Debug.Log("Forest not on pure land; retrying");
					if (develop) {
						yield return null;
					}
					continue;
				}
				// If none nearby, then place
				BuildForest(test);
				placed = true;
				if (develop) {
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
	}
	/// <summary>
	/// Grows a forest by random steps from cells already in it, using 6 to 29 attempts. An attempt
	/// that lands on water or mountain is skipped, so forests can have fewer cells than the attempt
	/// count.
	/// </summary>
	void BuildForest(Cell cell) {
		Debug.Log("building forest at: " + cell.name);
		List<Cell> trees = new List<Cell>();
		trees.Add(cell);
		cell.ChangeType(CellType.Forest);
		cell.energy.Add(EnergyType.Terrain, 1, -1);
		int extra = UnityEngine.Random.Range(6, 30);
		for (int i = 0; i < extra; i++) {
			Cell test = trees.GetRandom().neighbors.Random;
			// Forest cells can be picked again; they stay forest and get another terrain energy
			// point, so repeated hits stack.
			if (test.cellType == CellType.Land || test.cellType == CellType.Forest) {
				test.ChangeType(CellType.Forest);
				test.energy.Add(EnergyType.Terrain, 1, -1);
				trees.Add(test);
			}
		}
	}

	/// <summary>
	/// Builds the lake from 40 copies of the first splat. Each copy is cloned from the older half
	/// of the list and pushed outward from the origin, which grows a connected blob.
	/// </summary>
	IEnumerator SetupLake() {
		List<Transform> copies = new List<Transform>();
		copies.Add(firstLakeSplat);
		int total = 40;
		for (int c = 0; c < total; c++) {
			// Only the first half of the list (rounded up) is a valid source. With 7 copies,
			// Range(0, 4) picks one of indices 0 to 3.
			Transform source = copies[UnityEngine.Random.Range(0, Mathf.CeilToInt(copies.Count * 0.5f))];
			// The first 6 copies all come from the original splat, which builds a solid core.
			if (c < 6) {
				source = copies[0];
			}
			Transform copy = Instantiate(source);
			copy.name = source.name;
			copy.parent = source.parent;
			copy.localPosition = source.localPosition;
			copy.localRotation = source.localRotation;
			copy.localScale = source.localScale;

			// Push badly
			Vector3 away = copy.position;
			away.y = 0;
			away.Normalize();

			Vector3 randomPush = UnityEngine.Random.onUnitSphere;
			randomPush.y = 0;
			randomPush.Normalize();

			// The first 8 copies get no outward push, only the random one, so the core stays
			// centred.
			if (c < 8) {
				away = Vector3.zero;
			}
			
			Vector3 move = away * 10 + randomPush * 2;
			move.y = 0;
			// The push is normalized, so its length depends only on the 0.8 to 1.4 factor, not on
			// distance from the origin.
			move = move.normalized * UnityEngine.Random.Range(0.8f, 1.4f);
			move.y = 0;
			// Once c passes 32 (0.8 × 40), pushes are 2.4 times longer to spread the outer edge.
			if (c > total * 0.8f) {
				move *= 2.4f;
			}
			Vector3 final = copy.localPosition + move;
			final.y = 0;
			copy.localPosition = final;
			copy.localEulerAngles = new Vector3(90, UnityEngine.Random.Range(0f, 360f), 0);
			copy.localScale *= UnityEngine.Random.Range(0.6f, 1.2f);

			copies.Add(copy);
			if (develop) {
				yield return new WaitForSeconds(0.02f);
			}
		}

	}
	/// <summary>
	/// Places 20 mountains. The seed cell must have no water within radius 3, and placement retries
	/// without yielding, so a map without such land never ends.
	/// </summary>
	IEnumerator SetupMountains() {
		int total = 20;
		for (int c = 0; c < total; c++) {
			bool placed = false;
			Debug.Log("Placing mountain #" + c);
			while (!placed) {
				// Find a random cell, land first and later on existing mountains
				CellType startType = CellType.Land;
				// When c is 15 or more (above 0.7 × 20), mountains are seeded on existing mountain
				// cells, stacking them into ranges. This needs an earlier mountain to exist.
				if (c > total * 0.7f) {
					startType = CellType.Mountain;
				}
				Cell test = Grid.use.GetRandomCell(startType);
				Debug.Log("Try to place at: " + test.name);
				List<Cell> nearby = Grid.use.GetNeighbors(test, 3);
				nearby.RemoveAll(o => o.cellType != CellType.Water);
				if (nearby.Count > 0) {
					Debug.Log("Mountain too close to water; retrying");
					continue;
				}
				// If none nearby, then place
				BuildMountain(test);
				placed = true;
				if (develop) {
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
	}
	/// <summary>
	/// The peak is 3 to 6 high, and each ring outward is one lower. Each cell in a ring also has a
	/// 10% chance to lower the height further, which makes slopes irregular and can end the loop
	/// early.
	/// </summary>
	void BuildMountain(Cell cell) {
		Debug.Log("building mountain at: " + cell.name);
		int height = UnityEngine.Random.Range(3, 7);
		cell.SetHeight(height);
		cell.ChangeType(CellType.Mountain);

		int radius = 0;
		while(height > 0){
			height--;
			radius++;
			List<Cell> ring = Grid.use.GetNeighborsRing(cell, radius);
			foreach(Cell close in ring){
				// The height can reach 0 partway through a ring, and the rest of that ring is then
				// left unchanged.
				if (height > 0){
					close.SetHeight(height);
					close.ChangeType(CellType.Mountain);
				}
				if (UnityEngine.Random.Range(0f,1f) < 0.1f){
					height -= 1;
				}
			}
		}
	}
	IEnumerator SetupCells() {
		Vector3 offset = new Vector3(0, 50, 0);
		Vector3 direction = new Vector3(0, -1, 0);

		int cells = 0;
		foreach (Cell cell in Grid.use.allCells) {

			RaycastHit hit;
			// The cast starts 50 units above the cell and reaches 200 down, so it finds layout
			// colliders within that span on the mask. If nothing is hit, the cell defaults to
			// Land. If the hit has no LayoutCell, the cell keeps its type.
			if (Physics.Raycast(cell.position + offset, direction, out hit, 200, mask)) {
				LayoutCell setup = hit.collider.GetComponentUpwards<LayoutCell>();
				if (setup) {
					cell.ChangeType(setup.cellType);
				}
			}else{
				cell.ChangeType(CellType.Land);
			}

			// Apply a random factor
			int random = EmpireSimulation.use.CalculateRandomNoise(cell.position.x, cell.position.z, 0);
			cell.energy.Add(EnergyType.Random, random, -1);

			Debug.DrawRay(cell.position + offset, direction, Color.black, 0.2f);

			cell.RefreshTile();

			if (develop) {
				if (cells++ % 100 == 0) {
					yield return StartCoroutine(Step());
				}
			}
		}
	}
	/// <summary>
	/// Spawns up to info.limit cities per "Zone Cities" layout. Each city in the list is used at
	/// most once, and a city is removed even when its position fails.
	/// </summary>
	IEnumerator SetupCities() {
		// Create a list of all cities which need to get spawned
		List<City> cities = new List<City>();
		// Find all layouts which define cities
		List<Layout> layouts = Layout.GetLayoutsWithTag("Zone Cities");
		foreach (Layout layout in layouts) {
			// Check to see if there are any cities to spawn
			LayoutCity info = layout.GetComponent<LayoutCity>();
			if (info == null) {
				Debug.LogError("Layout has no LayoutCity info", layout);
			}
			// These checks only log. A missing LayoutCity still throws on the next access.
			if (info.cities.Length == 0) {
				Debug.LogError("Layout has no cities linked!", layout);
			}
			// Enforce rules on cities
			foreach (City city in info.cities) {
				if (city == null) {
					Debug.LogError("Layout has null city linked!", layout);
				}
				if (city == null) {
					Debug.LogError("Layout has bad city linked: " + city, layout);
				}
			}
			// How many cities have been spawned into this area
			int spawned = 0;
			// Copy the available cities that are, and shuffle it
			List<City> objects = new List<City>(info.cities);
			objects.ShuffleBetterButSlower();
			// Cache this off
			Log("Setting up zone: " + layout.name);
			Log("Cities: " + objects.Count);
			if (develop) {
				yield return StartCoroutine(Step("Zone: " + layout.name + ", Cities: " + objects.Count));
			}
			// Begin spawning
			while (spawned < info.limit && objects.Count > 0) {
				// Lock in error tracking to break out
				int tries = 0;
				// Escape when successfully spawned
				bool working = true;
				// Keep trying until we make it work or run out of options
				while (working && tries < 200 && objects.Count > 0) {
					// Select the next city that hasn't spawned yet
					City random = objects[0];
					if (objects.Count > 0) {
						// Removes the candidate right away, so every failed position also uses up
						// one city from the list.
						objects.RemoveAt(0); // Will prevent duplicates for cities that are in multiple cultures
					}
					// Find a random point, limited by the Region boundary
					Vector3 position = layout.GetRandomPoint();
					Cell cell = Grid.use.WorldToCell(position);
					if (cell == null) {
						tries++;
						if (develop) {
							yield return StartCoroutine(Step());
						}
						continue;
					}
					Debug.Log("Considering city at: " + cell);
					Debug.DrawRay(cell.position, Vector3.up, Color.black, 0.3f);
					// Enforce basic set up requirements
					// - Make sure cell is land
					if (cell.cellType != CellType.Land) {
						Debug.Log("Cell is not land; retrying");
						Debug.DrawRay(cell.position, Vector3.up, Color.red, 0.3f);
						tries++;
						if (develop) {
							yield return StartCoroutine(Step());
						}
						continue;
					}
					// - Check surrounding area to ensure no other cities are too close
					Marker nearby = Grid.use.GetNearestMarker("City", cell.position);
					if (nearby) {
						Debug.Log("Nearest city is " + nearby.name + " at: " + nearby.tempFloat);
						if (nearby.tempFloat < minimumDistance) {
							Debug.Log("City is too close; retrying");
							Debug.DrawRay(cell.position, Vector3.up, Colorx.orange, 0.3f);
							tries++;
							if (develop) {
								yield return StartCoroutine(Step());
							}
							continue;
						}
					}
					// - If passed, then the cell location is valid, and no other cities are too nearby
					City city = MakeCity(cell, random);
					cities.Add(city);
					// - Show confirmation
					Debug.DrawRay(cell.position, Vector3.up, Color.green, 0.3f);
					if (develop) {
						yield return StartCoroutine(StepLog("Added: " + city.name));
					}
					// - Finish attempt and break error loop
					working = false;
				}
				spawned++;
			}
		}
		// Cities are now all spawned; let's flesh them out
		foreach (City city in cities) {
			// Runs only after all cities exist, so each city's setup can see every other city.
			city.EmpireSetup();
		}
	}
	/// <summary>
	/// Unlike cities, a marker is chosen by reshuffling the list on every try and is never removed,
	/// so the same marker prefab can spawn more than once.
	/// </summary>
	IEnumerator SetupMarkers() {

		// Find all layouts which define markers
		List<Layout> layouts = Layout.GetLayoutsWithTag("Zone Markers");
		foreach (Layout layout in layouts) {
			// Check to see if there are any markers to spawn
			LayoutMarker info = layout.GetComponent<LayoutMarker>();
			// Copy the available markers that are
			List<Marker> objects = new List<Marker>(info.markers);
			// DEBUG
			if (develop) {
				// A missing LayoutMarker on a tagged layout throws here.
				yield return StartCoroutine(StepLog("Zone: " + layout.name + ", Markers: " + objects.Count));
			}
			// Cache this off
			Log("Setting up zone: " + layout.name);
			Log("Markers: " + objects.Count);

			// Begin spawning
			info.amount.Roll();
			int toSpawn = info.amount.result;
			int spawned = 0;
			Log("To Spawn: " + toSpawn);
			while (spawned < toSpawn && objects.Count > 0) {
				// Track each attempt
				int tries = 0;
				// Escape when successfully spawned
				bool working = true;
				// Keep trying until we make it work or run out of options
				while (working && tries < 100 && objects.Count > 0) {

					// Select a random marker
					objects.ShuffleBetterButSlower();
					Marker random = objects[0];

					// Find a random point, limited by the Region boundary
					Vector3 position = layout.GetRandomPoint();
					Cell cell = Grid.use.WorldToCell(position);
					if (cell == null) {
						tries++;
						continue;
					}
					Log("Considering marker at: " + cell);
					Debug.DrawRay(cell.position, Vector3.up, Color.black, 0.3f);
					
					// - Check surrounding area to ensure no other markers of this type are too close
					Marker nearby = Grid.use.GetNearestMarker(random.type, cell.position);
					if (nearby) {
						Log("Nearest marker is " + nearby.name + " at: " + nearby.tempFloat);
						// Spacing only counts markers of the same type, so markers of different
						// types can sit side by side.
						if (nearby.tempFloat < info.minimumSpacing) {
							Log("Nearest is too close; retrying");
							Debug.DrawRay(cell.position, Vector3.up, Colorx.orange, 0.3f);
							tries++;
							if (develop) {
								yield return StartCoroutine(Step());
							}
							continue;
						}
					}
					// Checks the state tags, which include the neighbor tags added in
					// SetupCellPermanentStates, so this step must come after that one.
					if (!info.cellRequirement.Check(cell.state)) {
						Log("Cell doesn't match requirements; retrying");
						Debug.DrawRay(cell.position, Vector3.up, Color.red, 0.3f);
						tries++;
						if (develop) {
							yield return StartCoroutine(Step());
						}
						continue;
					}
					// If passed, then the cell location is valid, and no other markers are too nearby
					string overrideName = string.Empty;
					if (info.randomName.Length > 0) {
						overrideName = info.randomName.GetRandom();
					}
					SpawnMarker(cell, random, overrideName);
					if (develop) {
						yield return StartCoroutine(StepLog("Added: " + random.name));
					}
					// Finish attempt and break error loop
					working = false;
				}
				spawned++;
			}
		}
	}
	void SpawnMarker(Cell cell, Marker prefabMarker, string overrideName) {
		Marker marker = Instantiate<Marker>(prefabMarker, cell.position);
		marker.name = prefabMarker.name;
		if (!overrideName.IsNullOrEmpty()) {
			marker.name = overrideName;
		}
		marker.SetCell(cell);
		Grid.use.RegisterMarker(marker);
	}
	/// <summary>
	/// Adds size × 5000 population, one lump per unit of size, to random land cells among the city
	/// cell and its neighbors. This assumes at least one of them is land.
	/// </summary>
	City MakeCity(Cell cell, City prefab) {
		City city = Instantiate<City>(prefab, cell.position);
		city.name = prefab.name;
		Marker marker = city.GetComponent<Marker>();
		marker.SetCell(cell);
		marker.SetupSetType("City");
		// Distribute energy from this cell
		CellList distribute = cell.neighbors.Copy();
		distribute.Add(cell);
		distribute.FilterType(CellType.Land);
		for (int i = 0; i < city.size; i++) {
			distribute.Random.energy.Add(EnergyType.Population, 5000, 0);
		}
		return city;
	}

	//--------------------------------------------------------------------------------------------------
	// LOG & TEXT DISPLAY
	//--------------------------------------------------------------------------------------------------

	void OnGUI() {
		if (develop) {
			GUILayout.BeginVertical("box");
			GUILayout.Label("EMPIRE SETUP: ");
			GUILayout.Label("--" + currentStep + "--");
			foreach (string entry in output) {
				GUILayout.Label(entry);
			}
			GUILayout.EndVertical();
		}
	}

	/// <summary>
	/// Outside develop mode this only logs and returns at once, so generation runs without frame
	/// waits. A null description just yields a single frame.
	/// </summary>
	IEnumerator Step(string description = null) {
		if (description != null) {
			Debug.Log(description);
		}
		if (!develop) {
			yield break;
		}
		if (description == null) {
			yield return 0;
		}else{
			// Moves the previous step into the on-screen history before showing the new one.
			output.Add(currentStep);
			currentStep = description;
			yield return new WaitForSeconds(0.05f);
		}
	}
	/// <summary>
	/// Same as Step but does not change the step header or history.
	/// </summary>
	IEnumerator StepLog(string description = null) {
		if (description != null) {
			Debug.Log(description);
		}
		if (!develop) {
			yield break;
		}
		if (description == null) {
			yield return 0;
		}else{
			yield return new WaitForSeconds(0.05f);
		}
	}

}

/// <summary>
/// A cell name paired with a marker prefab for the debugMarkers list.
/// </summary>
[Serializable]
public class DebugPlaceMarker {

	public string cell;
	
	public Marker prefabMarker;

}
