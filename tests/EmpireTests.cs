// Job tests of the empire: a new campaign through "Empire Setup" and a turn through "Empire Turn".
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

public class EmpireTests
{
	/// <summary>
	/// Looks up SaveManager's non-public instance method ReadSaveFile by reflection, closes it over
	/// T and invokes it on SaveManager.use with the file and folder. The result is the save as read
	/// from disk, not the manager's in-memory copy.
	/// </summary>
	static T Read<T>(string file, string folder) where T : DataSave
	{
		var read = typeof(SaveManager).GetMethod("ReadSaveFile", BindingFlags.NonPublic | BindingFlags.Instance).MakeGenericMethod(typeof(T));
		return (T)read.Invoke(SaveManager.use, new object[] { file, folder });
	}

	/// <summary>
	/// Presses the key, advances two frames, then releases it, so the key is reported held for at
	/// least one whole frame before the release.
	/// </summary>
	static void Tap(string key)
	{
		Engine.KeyDown(key);
		Engine.Step(2);
		Engine.KeyUp(key);
	}

	// Each cell (type, road, tile, energy, saved states) and each marker (name, cell, type).
	static List<string> Snapshot()
	{
		// Each cell becomes one comma-joined line. Its saved states are sorted first, so two cells
		// with the same states but stored in a different order give the same text.
		var lines = Grid.use.allCells.Select(c => string.Join(",", c.name, c.cellType, c.isRoad, c.tile.originalPrefab.name, string.Join(" ", c.energy.SaveInt()), string.Join(" ", c.state.ToArrayForSave().OrderBy(s => s))));
		// Marker lines take the form name@cell:type. Sorting the whole list makes the result
		// independent of the order in which cells and markers are enumerated, so two snapshots are
		// equal exactly when their content matches.
		return lines.Concat(Object.FindObjectsOfType<Marker>().Select(m => m.name + "@" + m.cell.name + ":" + m.type)).OrderBy(s => s).ToList();
	}

	[Fact]
	public void NewCampaignGeneratesTheMapSavesItAndTheTurnLoadsItBack()
	{
		// Start returns a fresh temporary save folder and passes seed 5 to Boot.Init, so the
		// generated map is the same on every run.
		string folder = Harness.Start("Empire Setup", 5);
		// With 10 seconds at 60 frames each, RunUntil checks the condition before each of up to
		// 600 frames. The empire.az file in the game subfolder is taken as the sign that setup has
		// written its save.
		Assert.True(Harness.RunUntil(() => File.Exists(Path.Combine(folder, "game", "empire.az")), 10));
		// The other files are checked right after empire.az appears, so they must already exist by
		// then.
		Assert.True(File.Exists(Path.Combine(folder, "game", "fow.png")) && File.Exists(Path.Combine(folder, "global.az")) && File.Exists(Path.Combine(folder, "game.az")));
		Assert.True(Harness.Logged("Simulating from 0 to 30"));
		Assert.Equal(30, EmpireSimulation.use.tickSimulated);
		// The cell count below is 2700, so the type overlay must emit at least one particle per
		// cell.
		Assert.True(Object.FindObjectOfType<RenderGridType>().GetComponent<ParticleSystem>().particleCount >= 2700);
		var cells = Grid.use.allCells;
		Assert.Equal(2700, cells.Length);
		foreach (CellType type in new[] { CellType.Land, CellType.Water, CellType.Mountain, CellType.Forest }) Assert.NotEmpty(Grid.use.GetCells(type));

		// Cities on land, apart; markers where their zone allows; ten ruins beside mountains.
		var cities = Object.FindObjectsOfType<City>();
		// Two to five cities, inclusive.
		Assert.InRange(cities.Length, 2, 5);
		Assert.Contains(cities, c => c.type == CityType.Tenochtitlan && c.marker.cell.state.Is("Capital"));
		foreach (var city in cities) {
			Assert.Equal(CellType.Land, city.marker.cell.cellType);
			Assert.True(city.marker.cell.state.Is("_City Center"));
			foreach (var other in cities) {
				// Every ordered pair of distinct cities is checked, so each pair is tested twice;
				// centres must be at least 6 world units apart.
				if (other != city) Assert.True(Vector3.Distance(city.marker.cell.position, other.marker.cell.position) >= 6f);
			}
		}
		Assert.NotEmpty(Grid.use.GetMarkersOfType("Temple").Concat(Grid.use.GetMarkersOfType("Shrine")));
		Assert.NotEmpty(Grid.use.GetMarkersOfType("Rebel Camp"));
		foreach (var camp in Grid.use.GetMarkersOfType("Rebel Camp")) {
			Assert.True(camp.cell.state.Is("Neighbor Type Forest") || camp.cell.state.Is("Neighbor Type Mountain"));
		}
		var ruins = cells.Where(c => c.state.Is("Decoration Ruins")).ToList();
		Assert.Equal(10, ruins.Count);
		Assert.All(ruins, c => Assert.True(c.cellType == CellType.Land && c.state.Is("Neighbor Type Mountain")));

		// What the turn scene must find again.
		var saved = Read<DataSaveGame>("game", string.Empty);
		Assert.Equal(GamePhase.NewGame, saved.phase);
		var before = Snapshot();
		// A city is keyed by its name, size, type and population joined together, and the list is
		// sorted so city order does not matter.
		var sizes = cities.Select(c => c.name + c.size + c.type + c.population).OrderBy(s => s).ToList();

		// Nothing here loads a scene, so the setup scene must move on to the turn scene by itself.
		// The wait ends when EmpireGame exists with the same number of cities.
		Assert.True(Harness.RunUntil(() => EmpireGame.exists && EmpireGame.use.cities.Count == cities.Length, 10));
		Assert.True(Harness.Logged("Scene loaded: Empire Turn"));
		// An equal snapshot means the turn scene rebuilt every cell's type, road, tile prefab,
		// energy and states, and every marker, from the save.
		Assert.Equal(before, Snapshot());
		Assert.Equal(sizes, EmpireGame.use.cities.Select(c => c.name + c.size + c.type + c.population).OrderBy(s => s).ToList());
		Assert.Equal(new Vector3(0f, 4f, -6f), EmpireCamera.use.transform.position);
		// Every link of every city has a path that starts on that city's own cell.
		Assert.All(EmpireGame.use.cities, c => Assert.All(c.links, l => Assert.Same(c.marker.cell, l.path.First)));
	}

	[Fact]
	public void TurnPlacesMissionsByTheirCriteriaAndPlayingOneSavesTheFight()
	{
		// Seed 7 this time; the first Selector is taken as the sign that the turn scene is ready,
		// with up to 15 seconds allowed.
		string folder = Harness.Start("Empire Setup", 7);
		Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<Selector>() != null, 15));
		var game = SaveManager.use.game;
		Assert.Equal(GamePhase.MidTurn, game.phase);
		Assert.Equal(1, game.turn);
		// The log was cleared by Start, so both lines come from this run. The count is checked
		// again after the reload to prove that reloading adds no simulation.
		Assert.Equal(2, Harness.log.Count(l => l.Contains("Simulating from 0 to 30")));

		// Fog lifted round the capital; one tile per cell; missions where every criterion allows them.
		var capital = EmpireGame.use.cities.First(c => c.type == CityType.Tenochtitlan);
		Assert.True(FOWSystem.use.IsVisible(capital.transform.position));
		Assert.True(capital.marker.cell.state.Is("_City Visible Full") && capital.marker.cell.state.Is("_Cell Explored"));
		Assert.Equal("Land City", capital.marker.cell.tile.originalPrefab.name);
		Assert.Equal(2700, Grid.use.transform.childCount);
		var missions = Grid.use.GetMarkersOfType("Mission").Select(m => m.GetComponent<Mission>()).ToList();
		Assert.InRange(missions.Count, 1, 3);
		foreach (var mission in missions) {
			foreach (var criteria in mission.GetComponents<Criteria>()) {
				var result = criteria.GetResult();
				Assert.True(result.pass);
				// When a criterion does not accept any cell, the mission must sit on one of the
				// cells it lists as valid.
				if (!result.anyCellIsValid) Assert.Contains(mission.marker.cell, result.validCells.Cells);
			}
			// Every pair of missions must be at least 3 world units apart.
			Assert.All(missions, other => Assert.True(other == mission || Vector3.Distance(other.transform.position, mission.transform.position) >= 3f));
		}
		var placed = missions.Select(m => m.name + "@" + m.marker.cell.name).OrderBy(s => s).ToList();

		// Map icons show the fog; the energy overlay emits; the debug panel's Next Turn shows the last tick.
		Engine.Step(12);
		foreach (var mission in missions) {
			bool hidden = mission.GetComponent<FOWObject>().visibility == FOWVisibility.Hidden;
			// After twelve frames each icon is fully on or fully off: a hidden mission shows only
			// the question image and a visible one shows only its icon.
			Assert.Equal(hidden ? 1f : 0f, mission.mapIcon.imageQuestion.color.a);
			Assert.Equal(hidden ? 0f : 1f, mission.mapIcon.imageIcon.color.a);
		}
		Assert.True(Object.FindObjectOfType<RenderGridEnergy>().GetComponent<ParticleSystem>().particleCount > 0);
		Engine.Click("Next Turn");
		Engine.Step();
		// 30 matches the tick that setup simulated up to.
		Assert.Equal(30f, EmpireGame.use.debugDisplayTick);

		// A move icon from the capital previews its land path and wakes the missions in its reach.
		var move = Object.Instantiate(EmpireGUI.use.prefabMoveIcon, missions[0].transform.position, Quaternion.identity);
		move.from = capital.marker;
		move.to = capital.marker.cell.neighbors.Cells.First(c => c.cellType == CellType.Land);
		Engine.Step();
		move.SendMessage("_SelectEnter");
		// _SelectEnter builds a path that runs from the capital's cell to the target cell.
		Assert.Same(capital.marker.cell, move.path.First);
		Assert.Same(move.to, move.path.Last);
		Engine.Step(30);
		// After 30 frames the stars on the first mission's icon are fully shown.
		Assert.Equal(1f, missions[0].mapIcon.groupStars.alpha);
		move.SendMessage("_SelectExit");
		Engine.Step(30);
		// _SelectExit clears the path, and 30 frames later the stars are hidden again.
		Assert.Null(move.path);
		Assert.Equal(0f, missions[0].mapIcon.groupStars.alpha);

		// "t" saves and reloads mid-turn: the same missions, no new simulation.
		Tap("t");
		Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<Selector>() != null, 10));
		// The same name@cell set of missions is found again, and the unchanged log count means
		// nothing was simulated again.
		Assert.Equal(placed, Grid.use.GetMarkersOfType("Mission").Select(m => m.name + "@" + m.cell.name).OrderBy(s => s).ToList());
		Assert.Equal(2, Harness.log.Count(l => l.Contains("Simulating from 0 to 30")));

		// Over a mission the selector picks it; Action1 opens its info, Action2 goes back, Action1 twice plays it.
		var target = Grid.use.GetMarkersOfType("Mission")[0].GetComponent<Mission>();
		string name = target.name, fight = target.fight;
		// The camera moves 3 units above and 0.7 behind the mission with its rotation kept; the
		// selector is then given up to 3 seconds to select something.
		EmpireCamera.use.SetPosition(target.transform.position + new Vector3(0f, 3f, -0.7f), EmpireCamera.use.transform.rotation);
		var selector = Object.FindObjectOfType<Selector>();
		Assert.True(Harness.RunUntil(() => selector.selected != null, 3));
		// What gets selected is the mission's map icon object, not the Mission component.
		Assert.Same(target.mapIcon.gameObject, selector.selected.gameObject);
		Tap("j");
		Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<UIMissionInfo>() != null, 2));
		Engine.Step(2);
		Assert.Equal("MISSION: " + target.name.ToUpper(), Object.FindObjectOfType<UIMissionInfo>().header.text);
		Tap("k");
		// After k, the wait ends only when the info panel is gone and a Selector is back.
		Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<Selector>() != null && Object.FindObjectOfType<UIMissionInfo>() == null, 2));
		Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<Selector>().selected != null, 3));
		Tap("j");
		Assert.True(Harness.RunUntil(() => Object.FindObjectOfType<UIMissionInfo>() != null, 2));
		Tap("j");
		Assert.True(Harness.RunUntil(() => Harness.Logged("playing mission: " + name), 2));
		var saved = Read<DataSaveGame>("game", string.Empty);
		// The save read from disk records the Fighting phase and the mission's name, and the
		// mission's fight is logged as combat.
		Assert.Equal(GamePhase.Fighting, saved.phase);
		Assert.Equal(name, saved.playingMission);
		Assert.True(Harness.Logged("combat: " + fight));
	}
}
