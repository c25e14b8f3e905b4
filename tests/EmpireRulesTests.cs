// Rule tests of the empire: simulation, states, criteria, paths, saves, missions, cities, camera.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

public class EmpireRulesTests
{
	// "Empire Setup" without its generator and overlay: an all-land 60x45 map with the empire's singletons.
	static Grid BareMap()
	{
		Harness.Start("Empire Setup");
		// DestroyImmediate removes both objects at once, before RunUntil runs any frame.
		Object.DestroyImmediate(Object.FindObjectOfType<EmpireSetup>().gameObject);
		Object.DestroyImmediate(Object.FindObjectOfType<RenderGridType>().gameObject);
		Assert.True(Harness.RunUntil(() => Grid.isReady, 2));
		return Grid.use;
	}

	static Cell At(int x, int y)
	{
		// Cells are named "(x, y)": At(10, 10) looks up "(10, 10)".
		return Grid.use.GetCellByName("(" + x + ", " + y + ")");
	}

	static T Place<T>(string path, Cell cell) where T : Component
	{
		// The prefab is copied at the cell's position, tied to that cell, and set up as type City,
		// temples included.
		var copy = (Component)Object.Instantiate(EmpirePrefabs.Prefab<MonoComponent>(path), cell.position, Quaternion.identity);
		var marker = copy.GetComponent<Marker>();
		marker.SetCell(cell);
		marker.SetupSetType("City");
		return copy.GetComponent<T>();
	}

	[Fact]
	public void SimulateTicksEmittersThenDiffusesAndCapsDevotion()
	{
		BareMap();
		var sim = EmpireSimulation.use;
		// Full spread, for the numbers traced below.
		sim.devotionSpread = 1f;
		// Three cells far apart, so their neighbourhoods do not overlap.
		Cell lone = At(10, 10), ringed = At(40, 30), templeCell = At(30, 10);
		// The third argument is the tick, as the reads at ticks 0 and 1 below show.
		lone.energy.Set(EnergyType.Devotion, 10, 0);
		foreach (var cell in ringed.neighbors.Cells) cell.energy.Set(EnergyType.Devotion, 20, 0);
		var temple = Place<MarkerEmitEnergy>("Markers/Temple", templeCell);
		// The 3 here plus the packet's 5 gives the 8 counted below.
		temple._amount = 3;
		// A temple in the corner drops what falls off the map.
		Place<MarkerEmitEnergy>("Markers/Temple", At(0, 0));

		// Simulate(0, 1) runs one tick, leaving tickSimulated at 1.
		sim.Simulate(0, 1);
		Assert.Equal(1, sim.tickSimulated);
		// The marker's share and the energy packet's 5 units land around the temple in the tick simulated.
		Assert.Equal(8, Grid.use.GetNeighbors(templeCell, 3).Sum(c => c.energy.Get(EnergyType.Devotion, 0)));
		// 10 loses 6 and spreads 4 to each neighbour, keeping none; six neighbours of 20 give 8 each, capped at 10.
		Assert.Equal(0, lone.energy.Get(EnergyType.Devotion, 1));
		Assert.All(lone.neighbors.Cells, c => Assert.Equal(4, c.energy.Get(EnergyType.Devotion, 1)));
		Assert.Equal(10, ringed.energy.Get(EnergyType.Devotion, 1));
		// Random energy at tick 1 is the noise at the cell's x and z, clamped below at 0.
		Assert.Equal(Mathf.Max(0, sim.CalculateRandomNoise(lone.position.x, lone.position.z, 1)), lone.energy.Get(EnergyType.Random, 1));
	}

	[Fact]
	public void StatesTriggerSaveAndCheck()
	{
		Harness.Start();
		var go = new GameObject("Stateful");
		go.SetActive(false);
		var state = go.AddComponent<State>();
		// Anger removes Calm and Angry, then adds Angry.
		state.triggers = new[] { new StateTrigger { name = "Anger", removeStates = new[] { "Calm", "Angry" }, addStates = new[] { "Angry" } } };
		go.SetActive(true);
		state.Add("Calm");
		state.Add("_Cell Visible");
		state.Add("_City");
		state.Trigger("Anger");
		// An unknown trigger leaves the states as they were and does not throw.
		state.Trigger("Unknown");
		Assert.True(state.Is("Angry") && !state.Is("Calm"));
		// Names starting with "_" are left out of the save.
		Assert.Equal(new[] { "Angry" }, state.ToArrayForSave());
		// By string only names with that prefix go; by char, every name starting with it.
		state.RemoveBeginsWith("_Cell");
		Assert.True(state.Is("_City") && !state.Is("_Cell Visible"));
		state.RemoveBeginsWith('_');
		Assert.Equal(new[] { "Angry" }, state.ToArray());

		var plain = new StateObject();
		plain.Add("A");
		plain.Add("_B");
		Assert.Equal(new[] { "A" }, plain.ToArrayForSave());
		// All needs every listed state and Any at least one; the calls below show an empty Any
		// passing and an empty All, checked with false, failing.
		Assert.True(EmpirePrefabs.Check(StateRequirement.All, "A", "_B").Check(plain));
		Assert.False(EmpirePrefabs.Check(StateRequirement.All, "A", "C").Check(plain));
		Assert.True(EmpirePrefabs.Check(StateRequirement.Any, "C", "A").Check(plain));
		Assert.False(EmpirePrefabs.Check(StateRequirement.Any, "C").Check(state));
		Assert.True(EmpirePrefabs.Check(StateRequirement.Any).Check(plain));
		Assert.False(EmpirePrefabs.Check(StateRequirement.All).Check(state, false));
	}

	[Fact]
	public void CriteriaResultsNameTheirCells()
	{
		BareMap();
		Cell holy = At(12, 12), other = At(13, 12);
		holy.state.Add("Holy");
		holy.energy.Set(EnergyType.Devotion, 7, 0);
		other.energy.Set(EnergyType.Devotion, 4, 0);
		var go = new GameObject("Criteria");
		var byState = go.AddComponent<CriteriaCellState>();
		byState.requirements = EmpirePrefabs.Check(StateRequirement.All, "Holy");
		var result = byState.GetResult();
		// It passes while anyCellIsValid is false, so the pass is limited to validCells: the
		// single Holy cell.
		Assert.True(result.pass && !result.anyCellIsValid);
		Assert.Equal(new[] { holy }, result.validCells.Cells);
		byState.requirements = EmpirePrefabs.Check(StateRequirement.All);
		// An empty All fails; the result converts to false.
		Assert.False(byState.GetResult());

		var byEnergy = go.AddComponent<CriteriaCellEnergy>();
		byEnergy.tests = new[] { EmpirePrefabs.Energy(EnergyType.Devotion, GreaterEqualLess.GreaterOrEqual, 5), EmpirePrefabs.Energy(EnergyType.Devotion, GreaterEqualLess.GreaterThan, 3) };
		// Holy at 7 passes both tests and other at 4 only the second, so holy is listed twice,
		// once per passing test.
		Assert.Equal(new[] { holy, holy, other }, byEnergy.GetResult().validCells.Cells.OrderBy(c => c.name));

		var byEmpire = go.AddComponent<CriteriaEmpireState>();
		byEmpire.requirements = EmpirePrefabs.Check(StateRequirement.All, "Rising");
		Assert.False(byEmpire.GetResult());
		EmpireGame.use.state.Add("Rising");
		// Empire criteria name no cells: anyCellIsValid is true.
		Assert.True(byEmpire.GetResult().pass && byEmpire.GetResult().anyCellIsValid);
		// A fresh CriteriaCityEnergy with nothing set fails.
		Assert.False(go.AddComponent<CriteriaCityEnergy>().GetResult());
	}

	[Fact]
	public void PathsWalkLandCrossWaterWhenAskedAndNeverMountains()
	{
		var grid = BareMap();
		Cell start = At(30, 20), end = At(36, 20);
		// A wall of water across the map stops a walk on land only; a wall of mountain stops every walk.
		for (int y = 0; y < 45; y++) At(33, y).ChangeType(CellType.Water);
		Assert.Null(grid.GetPath(start, end));
		// Allowing water gives a path from start to end across the wall.
		var path = grid.GetPath(start, end, true);
		Assert.Same(start, path.First);
		Assert.Same(end, path.Last);
		Assert.Contains(path.Cells, c => c.cellType == CellType.Water);
		// A single land gap in the top row lets a land-only path go round.
		At(33, 44).ChangeType(CellType.Land);
		Assert.DoesNotContain(grid.GetPath(start, end).Cells, c => c.cellType == CellType.Water);
		// Mountain in every row blocks even a path that may cross water.
		for (int y = 0; y < 45; y++) At(33, y).ChangeType(CellType.Mountain);
		Assert.Null(grid.GetPath(start, end, true));
	}

	[Fact]
	public void SaveRefusesAChangedFile()
	{
		string folder = Harness.Start();
		var saves = new GameObject("Saves").AddComponent<SaveManager>();
		saves.game.turn = 7;
		saves.SaveGame();
		// Nulling game makes LoadGame rebuild it from the file.
		saves.game = null;
		saves.LoadGame();
		Assert.Equal(7, saves.game.turn);
		string file = Path.Combine(folder, "game.az");
		var bytes = File.ReadAllBytes(file);
		// Flipping one bit of the second-to-last byte makes the load log a mismatch and end at
		// turn 0 instead of 7.
		bytes[bytes.Length - 2] ^= 0x01;
		File.WriteAllBytes(file, bytes);
		saves.LoadGame();
		Assert.True(Harness.Logged("Mismatch in save game data!"));
		Assert.Equal(0, saves.game.turn);
	}

	[Fact]
	public void PossibleMissionsIntersectCriteriaWithinTurnsAndHistory()
	{
		BareMap();
		Cell both = At(5, 5), onlyA = At(6, 5), onlyC = At(7, 5);
		both.state.Add("A");
		both.state.Add("B");
		onlyA.state.Add("A");
		onlyC.state.Add("C");
		Mission intersect, anywhere, later, played, disjoint, off;
		using (Engine.Assets()) {
			intersect = Mission("Intersect", "A", "B");
			intersect.gameObject.AddComponent<CriteriaEmpireState>();
			anywhere = Mission("Anywhere");
			anywhere.gameObject.AddComponent<CriteriaEmpireState>();
			later = Mission("Later", "A");
			// Turns 1 to 50 keep Later out at turn 0 and let it in at turn 1.
			later.validTurns = new IntRange(1, 50);
			played = Mission("Played", "A");
			disjoint = Mission("Disjoint", "A", "C");
			off = Mission("Off", "A");
			off.disable = true;
		}
		Database.use.missions.all = new List<Mission> { intersect, anywhere, later, played, disjoint, off };
		// With Played in the history, Played stays out until oncePerGame is cleared.
		EmpireGame.use.state.Add("Mission History Played");
		// GetPossibleMissions is private, so the test calls it through reflection.
		var get = typeof(EmpireGame).GetMethod("GetPossibleMissions", BindingFlags.NonPublic | BindingFlags.Instance);
		var possible = (List<DataPossibleMission>)get.Invoke(EmpireGame.use, null);
		// Disjoint fails as no cell has A and C; Off is disabled; Intersect keeps only the cell
		// with A and B.
		Assert.Equal(new[] { "Intersect", "Anywhere" }, possible.Select(p => p.mission.name));
		Assert.Equal(new[] { both }, possible[0].cells.Cells);
		// Anywhere has only an empire criterion, so it names no cells.
		Assert.Empty(possible[1].cells.Cells);
		// CriteriaEmpireState comes first in the cache although it was added after the cell
		// criteria.
		Assert.IsType<CriteriaEmpireState>(intersect.cacheCriteria[0]);
		EmpireSimulation.use.turn = 1;
		played.oncePerGame = false;
		possible = (List<DataPossibleMission>)get.Invoke(EmpireGame.use, null);
		Assert.Equal(new[] { "Intersect", "Anywhere", "Later", "Played" }, possible.Select(p => p.mission.name));
	}

	static Mission Mission(string name, params string[] states)
	{
		var mission = new GameObject(name).AddComponent<Mission>();
		// One CriteriaCellState per state, so "A", "B" means two criteria whose cells intersect.
		foreach (var state in states) mission.gameObject.AddComponent<CriteriaCellState>().requirements = EmpirePrefabs.Check(StateRequirement.All, state);
		return mission;
	}

	[Fact]
	public void CitiesClaimInfluenceLinkByRoadsAndTagTheirCells()
	{
		BareMap();
		var capital = Place<City>("Cities/Tenochtitlan", At(20, 20));
		var near = Place<City>("Cities/Chalco", At(26, 20));
		var far = Place<City>("Cities/Texcoco", At(58, 40));
		// Setup is called by hand on each city.
		foreach (var city in new[] { capital, near, far }) city.EmpireSetup();
		Assert.Equal(2, capital.size);
		// Size 2: every cell within 2 of the capital is the capital's.
		Assert.All(Grid.use.GetNeighbors(capital.marker.cell, 2), c => Assert.Same(capital, c.city));
		// (27, 20), one cell from Chalco's centre, belongs to Chalco.
		Assert.Same(near, At(27, 20).city);
		Assert.InRange(capital.population, 2, 5);

		// Only the near pair links; Texcoco gets no link.
		Assert.Equal(new[] { near }, capital.links.Select(l => l.other));
		Assert.Equal(new[] { capital }, near.links.Select(l => l.other));
		Assert.Empty(far.links);
		var road = capital.links[0].path.Cells;
		Assert.Same(capital.marker.cell, road[0]);
		// The capital's road starts at its own cell and is Chalco's road reversed.
		Assert.Equal(road.AsEnumerable().Reverse(), near.links[0].path.Cells);
		Assert.All(road, c => Assert.True(c.isRoad));

		var center = capital.marker.cell.state;
		// Each tag is passed as the assertion message, so a failure names the missing tag.
		foreach (var tag in new[] { "Capital", "_City Center", "_City Type Tenochtitlan", "_City Size 2", "_City Visible None", "_City Explored None" }) Assert.True(center.Is(tag), tag);
		Assert.False(At(21, 20).state.Is("_City Center"));
		// Visibility 1 gives Partial; 4 gives Full, with Full exploration too; each needs
		// CalculateStates to update the tags.
		capital.marker.cell.SetVisibility(1f);
		capital.CalculateStates();
		Assert.True(center.Is("_City Visible Partial") && !center.Is("_City Visible None"));
		capital.marker.cell.SetVisibility(4f);
		capital.CalculateStates();
		Assert.True(center.Is("_City Visible Full") && center.Is("_City Explored Full"));
	}

	[Fact]
	public void CameraStaysWithinItsLimitsAndFollows()
	{
		BareMap();
		var camera = EmpireCamera.use;
		// D, W and F held for 600 steps bring x, z and height to within 0.1 under their maximums.
		foreach (var key in new[] { "d", "w", "f" }) Engine.KeyDown(key);
		Engine.Step(600);
		var p = camera.transform.position;
		Assert.True(p.x <= camera.xMax && p.x > camera.xMax - 0.1f && p.z <= camera.zMax && p.z > camera.zMax - 0.1f && p.y <= camera.zoomMax && p.y > camera.zoomMax - 0.1f, p.ToString());
		foreach (var key in new[] { "d", "w", "f" }) Engine.KeyUp(key);
		// The opposite keys for 1800 steps reach within 0.1 above the minimums.
		foreach (var key in new[] { "a", "s", "r" }) Engine.KeyDown(key);
		Engine.Step(1800);
		p = camera.transform.position;
		Assert.True(p.x >= camera.xMin && p.x < camera.xMin + 0.1f && p.z >= camera.zMin && p.z < camera.zMin + 0.1f && p.y >= camera.zoomMin && p.y < camera.zoomMin + 0.1f, p.ToString());
		// With camera movement off, held keys move nothing.
		EmpireGUI.use.allowCameraMovement = false;
		Engine.Step(60);
		Assert.Equal(p, camera.transform.position);

		// A drag past the threshold pans; letting go ends it.
		EmpireGUI.use.allowCameraMovement = true;
		foreach (var key in new[] { "a", "s", "r" }) Engine.KeyUp(key);
		// Pressed at 640, 360, then moved 200 pixels left while held.
		Engine.SetMouse(640f, 360f);
		Engine.MouseButton(0, true);
		Engine.Step(2);
		Engine.SetMouse(440f, 360f);
		Engine.Step(30);
		Assert.True(EmpireGUI.use.isDragging && camera.transform.position.x > camera.xMin + 0.5f);
		Engine.MouseButton(0, false);
		Engine.Step(2);
		Assert.False(EmpireGUI.use.isDragging);

		var leader = new GameObject("Leader").transform;
		leader.position = new Vector3(5f, 0f, 5f);
		// After 600 steps the camera is within 0.1 of the leader's x and z.
		camera.SetFollowTarget(leader, false);
		Engine.Step(600);
		Assert.True(Mathf.Abs(camera.transform.position.x - 5f) < 0.1f && Mathf.Abs(camera.transform.position.z - 5f) < 0.1f);
	}
}
