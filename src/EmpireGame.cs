/*
 * Runs the empire map scene. On start it waits for the grid, loads saved data, links every cell to
 * its nearest city, and recomputes fog of war from city visibility. It then advances the game
 * phase: a new turn simulates, refreshes tiles, places up to three missions and saves as mid-turn,
 * while a mid-turn load only syncs the playhead and recalculates states. Placed missions become
 * selectable map icons, and picking one opens its info panel. Playing a mission saves a Fighting
 * phase and hands off to the fight scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EmpireGame : MonoSingleton<EmpireGame> {

	public bool debug;
	public bool disable;

	[InspectorNote("Internal")]
	public bool noteInternal;
	public float debugDisplayTick;

	[HideInInspector]
	public State state;
	
	public List<DataPossibleMission> debugPossible;
	
	public List<City> cities = new List<City>();
	
	/// <summary>
	/// Set by DirtyCityVisibility and consumed by Update, so many requests within one frame start
	/// only one UpdateCityVisibility coroutine.
	/// </summary>
	bool dirtyCityVisibility = false;
	

	void Awake () {
		state = GetComponent<State>();
	}
	
	[InspectorButton]
	void SaveAndReload () {
		SaveManager.use.SaveAll();
		Application.LoadLevel(Application.loadedLevel);
		Resources.UnloadUnusedAssets();
	}

	void Update () {

		// Blocks the hotkeys and any pending visibility refresh as well.
		if (disable) return;
		
		if (Input.GetKeyDown("t")) SaveAndReload();
		
		if (Input.GetKeyDown("m")) {
			// The results are discarded, so this only repeats the evaluation cost 500 times.
			for (int i=0; i < 500; i ++) {
				GetPossibleMissions();
			}
		}
		
		if (dirtyCityVisibility){
			StartCoroutine(UpdateCityVisibility());
			dirtyCityVisibility = false;
		}

	}
	
	IEnumerator UpdateCityVisibility () {
		// Every cell is reset to 0 first, so the reveals only add visibility, and cells outside
		// all city reveals stay hidden.
		foreach(Cell c in Grid.use.allCells) c.SetVisibility(0);
		foreach(City c in cities) Grid.use.CalculateReveal(c.transform.position, c.visibility);
		// Cell and city states are recalculated only after this 0.3 s delay.
		yield return new WaitForSeconds(0.3f);
		UpdateCalculatedGameStates();
	}
	
	IEnumerator Start () {

        if (disable)
        {
            yield break;
        }

        // Waits one frame before polling Grid.isReady.
        yield return null;

        while (!Grid.isReady) 
        {
            yield return null;
        }
		
		yield return StartCoroutine(LoadGame());
		yield return new WaitForSeconds(0.1f);
		yield return StartCoroutine(UpdateCityVisibility());
		yield return new WaitForSeconds(0.3f);
		
		// Set only after loading and the first visibility pass have finished.
		Loading.loadComplete = true;
		
		// initial empire placement
		if (SaveManager.use.game.phase == GamePhase.NewGame) {
			SaveManager.use.game.phase = GamePhase.NewTurn;
			SaveManager.use.game.turn = 1;
		}
		
		if (SaveManager.use.game.phase == GamePhase.NewTurn) {
			EmpireSimulation.use.Simulate(0, 30);
			// The playhead jumps to the last simulated tick.
			EmpireSimulation.use.playhead = EmpireSimulation.use.tickSimulated;
			UpdateCalculatedGameStates();
			foreach(Cell cell in Grid.use.allCells) cell.RefreshTile();
			PlaceMissions();
			yield return null;
			// Saving as MidTurn means a later reload takes the MidTurn branch and does not place
			// missions again.
			SaveManager.use.game.phase = GamePhase.MidTurn;
			SaveManager.use.SaveAll();
		}
		else if (SaveManager.use.game.phase == GamePhase.MidTurn) {
			EmpireSimulation.use.playhead = EmpireSimulation.use.tickSimulated;
			UpdateCalculatedGameStates();
		}
		
		BeginFreeCamera();
		
    }
	
	public void BeginFreeCamera () {
		EmpireGUI.use.SwitchToHandler(EmpireGUI.use.prefabUIFreeCamera);
		// add the UIMapIcons to the GUI input as a selector
		List<Selectable> selectables = new List<Selectable>();
		List<Marker> missions = Grid.use.GetMarkersOfType("Mission");
		foreach(Marker m in missions){
			Selectable s = m.GetComponent<Mission>().mapIcon.gameObject.AddComponent<Selectable>();
			s.center = m.GetComponentInChildren<CameraFacingBillboard>().transform;
			s.textName = m.name;
			s.textAction = "Play Mission";
			selectables.Add(s);
		}
		// The callback is passed by method name as a string, so renaming _PickedMission breaks
		// selection.
		Selector.SelectFrom(selectables.ToArray(), string.Empty, gameObject, "_PickedMission");
	}
	
	void _PickedMission (Selectable selected) {
		Debug.Log("mission selected: "+selected);
		Handler handler =  EmpireGUI.use.SwitchToHandler(EmpireGUI.use.prefabUIMissionInfo);
		// Walks from the clicked icon to its marker's Mission and hands that Mission to the info
		// panel.
		handler.GetComponent<UIMissionInfo>().mission = selected.GetComponent<IconMission>().marker.gameObject.GetComponent<Mission>();
	}
	
	public void DirtyCityVisibility () {
		dirtyCityVisibility = true;
	}
	
	IEnumerator LoadGame () {
		SaveManager.use.LoadGlobal();
		SaveManager.use.LoadGame();
		SaveManager.use.LoadFOW();
		// BuildCityNetwork waits for LoadEmpire to finish because it looks up City markers on the
		// grid.
		yield return StartCoroutine(SaveManager.use.LoadEmpire());
		BuildCityNetwork();
	}
	
	public void PlayMissionFromEmpire (Mission mission) {
		StartCoroutine(InternalPlayMissionFromEmpire(mission));
	}
	
	IEnumerator InternalPlayMissionFromEmpire (Mission mission) {
		Instantiate(EmpireGUI.use.prefabFadeToBlack);
		// Gives the fade half a second before the save and the scene handoff.
		yield return new WaitForSeconds(0.5f);
		SaveManager.use.game.playingMission = mission.name;
		SaveManager.use.game.phase = GamePhase.Fighting;
		SaveManager.use.SaveAll();
		SceneDatabaseItem combat = Database.use.scenes.GetItemForScene(mission._combat);
		SceneDatabaseItem location = Database.use.scenes.GetItemForScene(mission.location);
		Debug.Log("playing mission: "+mission.name);
		Debug.Log("combat: "+mission._combat);
		Debug.Log("location: "+mission.location);
		FightController.PlayFightFromEmpire(combat, location);
	}

	void PlaceMissions () {

		if (debug) Debug.Log("PLACING MISSIONS...");

		List<DataPossibleMission> possible = GetPossibleMissions();
		debugPossible = possible;
		
		// Shuffling first randomizes the list order that the priority sort starts from.
		possible.ShuffleBetterButSlower();
		possible.Sort(new SortPossibleMissionsByPriority());

		int targetCount = 3;
		if (debug) Debug.Log(" -target mission count: "+targetCount);

		for (int i=0; i < possible.Count; i ++) {

			// stop looping if we have hit our target control
			int currentCount = Grid.use.GetMarkersOfType("Mission").Count;
			if (debug) Debug.Log(" -current mission count: "+currentCount);
			if (currentCount >= targetCount) break;

			// do the placement
			DataPossibleMission possibleMission = possible[i];
			if (debug) Debug.Log("Mission: "+possibleMission.mission.name);
			List<Cell> candidateCells = possibleMission.cells._cells;
			// Shuffles the mission's own cell list in place.
			candidateCells.Shuffle();
			for (int j=0; j < candidateCells.Count; j ++) {
				Cell cell = candidateCells[j];
				if (debug) Debug.Log(" -testing cell: "+cell.name);
				Marker nearestMission = Grid.use.GetNearestMarker("Mission", cell.position);
				// do not place if a mission is too close
				if (nearestMission && nearestMission.tempFloat < 3) {
					if (debug) Debug.Log(" --nearest mission is too close; skipping cell");
					continue;
				}
				else {
					// we found our cell; place the mission
					if (debug) Debug.Log(" +MAKING mission at "+cell.name+": "+possibleMission.mission.name);
					PlaceMission(possibleMission.mission, cell);
					break;
				}
			}
		}

	}

	void PlaceMission (Mission prefab, Cell cell) {
		Mission mission = Instantiate(prefab, cell.position);
		// Restores the prefab name in place of Unity's "(Clone)" suffix, because the name keys the
		// "Mission History" state and the saved playingMission.
		mission.name = prefab.name;
		mission.marker.cell = cell;
		mission.PlacementSetup();
	}

	List<DataPossibleMission> GetPossibleMissions () {

		// Works on a copy of the mission list.
		List<Mission> allMissions = Database.use.missions.GetCopyOfAllMissions();
		List<DataPossibleMission> possible = new List<DataPossibleMission>();

		foreach(Mission mission in allMissions) {

			// DISABLE
			if (mission.disable) continue;

			if (debug) Debug.Log("CHECKING possible mission: "+mission);
			
			// check if in valid turn range
			if (!mission.validTurns.Inclusive(EmpireSimulation.use.turn)) {
				if (debug) Debug.Log(" -invalid turn range");
				continue;
			}
			
			// once per game
			if (mission.oncePerGame && state.Is("Mission History "+mission.name)) {
				if (debug) Debug.Log(" -mission already played");
				continue;
			}

			// get set of cells that satisfies all criteria
			bool first = true;
			bool anyCellIsValid = true;
			CellList workingSet = new CellList();
			bool valid = true;
			foreach(Criteria crit in mission.cacheCriteria) {
				if (!valid) continue; // we wish to continue the other loops but just skip this one...
				CriteriaResult result = crit.GetResult();
				if (!result.pass) {
					if (debug) Debug.Log(" -criteria failed: "+crit.GetType());
					valid = false; // failed a criteria; move on next mission
					break;
				}
				else {
					if (!result.anyCellIsValid) {
						if (first) {
							workingSet = result.validCells.Copy();
						}
						else {
							workingSet.Intersect(result.validCells);
						}
						first = false;
						anyCellIsValid = false;
					}
					if (debug) Debug.Log(" -criteria OK: "+crit.GetType());
				}
			}
			
			if (!valid) continue;
			
			// success!
			if (debug) Debug.Log(" +OK");
			// A mission is kept if no criterion restricted its cells, or if the restricted cells
			// still overlap. When they share no cell, the mission is dropped.
			if (anyCellIsValid || workingSet.Count > 0) possible.Add(new DataPossibleMission{mission=mission,cells=workingSet});

		}

		return possible;

	}
	
	void UpdateCalculatedGameStates () {
		UpdateCityStates();
		UpdateCellStates();
	}
	
	public void UpdateCityStates () {
		foreach(City city in cities) {
			city.CalculateStates();
		}
	}
	
	public void UpdateCellStates () {
		for (int i=0; i < Grid.use.allCells.Length; i ++) {
			Cell cell = Grid.use.allCells[i];
			cell.CalculateStates();
		}
	}
	
	void BuildCityNetwork () {
		foreach(Cell cell in Grid.use.allCells) {
			// Needs at least one City marker on the grid, because the result is dereferenced
			// without a check.
			City city = Grid.use.GetNearestMarker("City", cell.position).GetComponent<City>();
			cell.nearestCity = city;
			CellList line = Grid.use.GetLine(cell, city.marker.cell);
			// Stores the next step toward the city. For a line [cell, a, b, city] that step is a.
			// A city's own cell gets a one-entry line and points to itself. An empty line leaves
			// the field unchanged.
			if (line.Count > 1) {
				cell.toNearestCity = line.Cells[1];
			}
			else if (line.Count == 1) {
				cell.toNearestCity = line.Cells[0];
			}
		}
	}
	
	public void CityAdd (City city) {
		// No duplicate check, so a city added twice is revealed and recalculated twice.
		cities.Add(city);
	}
	
	public void CityRemove (City city) {
		cities.Remove(city);
	}

}
