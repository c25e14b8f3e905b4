using System;
using UnityEngine;

/// <summary>
/// Runs tick-based energy simulation on the grid: devotion spread, city inflows, caps and global
/// totals.
/// </summary>
public class EmpireSimulation : MonoSingleton<EmpireSimulation> {

	//--------------------------------------------------------------------------------------------------
	// CURRENT STATE
	//--------------------------------------------------------------------------------------------------

	[InspectorNote("Current State", "This game's current position")]
	public bool noteCurrent;

	public int seed;
	// The current tick #
	public int turn;
	// The tick that was loaded from a SaveFile
	public int tickLoaded;
	// The tick that is simulated
	public int tickSimulated;
	// The playhead position between tickSimulated and turn. Used for smooth visual interpolation
	public float playhead;

	//--------------------------------------------------------------------------------------------------
	// PARAMETERS
	//--------------------------------------------------------------------------------------------------

	[InspectorNote("Devotion", "Tuning values for god juice")]
	public bool noteDevotion;
	// How many simulation steps occur between each in-game turn
	public int ticksPerTurn = 10;
	// The % of devotion that pools in a cell instead of spreading out
	public float devotionSpread = 0.8f;
	/// <summary>
	/// The fraction of a cell's devotion removed each tick before spreading, e.g. 10 with 0.6 loses
	/// 6.
	/// </summary>
	public float devotionDegrade = 0.6f;

	[InspectorNote("Global Energy", "Tally of everything")]
	public bool noteGlobal;

	public EnergyStore energyGrid;
	public EnergyStore energyCity;
	public EnergyStore energyStore;
	
	//--------------------------------------------------------------------------------------------------
	// SETUP
	//--------------------------------------------------------------------------------------------------

	public void Load(DataSaveSimulation data) {
		tickLoaded = data.tick;
		tickSimulated = data.tick;
		seed = data.seed;
	}

	public void InitializeRandom() {
		// The seed ranges from 0 to 999 and shifts the noise in time, so each new game gets a
		// different noise field.
		seed = UnityEngine.Random.Range(0, 1000);
		foreach (Cell cell in Grid.use.allCells) {
			cell.energy.Add(EnergyType.Random, CalculateRandomNoise(cell.position.x, cell.position.z, 0), 0);
		}
	}

	/// <summary>
	/// Each tick writes into nextTick from values at tick. The order matters: clear, set random
	/// noise, marker and packet emissions, diffuse, add city inflow, tally cities, cap, then sum
	/// totals.
	/// </summary>
	public void Simulate(int from, int to) {
		Debug.Log("Simulating from " + from + " to " + to);
		tickSimulated = from;
		while(tickSimulated < to){

			int tick = tickSimulated;
			if (tick < 0) {
				tick = 0;
			}
			int nextTick = tickSimulated + 1;
			
			// Clearing resets modified, which GridDiffuse reads, so every cell diffuses each tick.
			GridClear(nextTick);
			GridRandom(tick, nextTick);
			// Markers and energy packets emit into this tick, so their devotion diffuses below.
			foreach (Cell cell in Grid.use.allCells){
				foreach (Marker marker in cell.markers){
					TickMarker(marker, tick, nextTick);
				}
			}
			new MessageEmpireTick(nextTick, tick);
			GridDiffuse(tick, nextTick);
			GridReactions(tick, nextTick);

			// Push energy into cities
			// Sloppy legacy shit that needs to be compiled based on city paramters instead of markers
			foreach (Marker marker in Grid.use.GetMarkersOfType("City")){
				CellList nearby = marker.cell.nearby.Copy();
				nearby.FilterType(CellType.Land);
				for (int i = 0; i < 30; i++) {
					nearby.Random.energy.Add(EnergyType.Population, 1, nextTick);
				}
				for (int i = 0; i < 10; i++) {
					nearby.Random.energy.Add(EnergyType.Dissent, 1, nextTick);
				}
				for (int i = 0; i < 15; i++) {
					nearby.Random.energy.Add(EnergyType.Devotion, 1, nextTick);
				}
			}
			foreach (City city in EmpireGame.use.cities) {
				TickCity(city, tick, nextTick);
			}

			// Caps dissent and devotion at 10 per cell after every source has added its share.
			GridLimiter(tick, nextTick);

			TickFinished(tick, nextTick);

			tickSimulated++;
		}
	}

	void GridLimiter(int tick, int nextTick) {
		foreach(Cell cell in Grid.use.allCells){
			if (cell.energy.Get(EnergyType.Dissent, nextTick) > 10) {
				cell.energy.Set(EnergyType.Dissent, 10, nextTick);
			}
			if (cell.energy.Get(EnergyType.Devotion, nextTick) > 10) {
				cell.energy.Set(EnergyType.Devotion, 10, nextTick);
			}
		}
	}

	void GridClear(int tick) {
		foreach(Cell cell in Grid.use.allCells){
			cell.energy.Clear(tick);
			cell.modified = false;
		}
		energyGrid.Clear(tick);
		energyCity.Clear(tick);
		energyStore.Clear(tick);
	}
	void GridReactions(int tick, int nextTick) {
		if (Application.isEditor && !Application.isPlaying){
			ReactionEnergy[] reactions = GameObject.FindObjectsOfType<ReactionEnergy>();
			foreach(ReactionEnergy component in reactions){
				Debug.Log("simulating reaction: " + component.name);
				if (component.controller != null){
					component.controller.SeekToTick(nextTick);
					component.controller.PushEnergyIntoGrid();
				}
			}

		}
	}
	void GridRandom(int tick, int nextTick) {
		foreach(Cell cell in Grid.use.allCells){
			int random = EmpireSimulation.use.CalculateRandomNoise(cell.position.x, cell.position.z, nextTick);
			cell.energy.Set(EnergyType.Random, random, nextTick);
		}
	}

	void GridCopy(int tick, int nextTick) {
		foreach(Cell cell in Grid.use.allCells){
			cell.energy.DuplicateTick(tick, nextTick);
		}
	}

	void GridDiffuse(int tick, int nextTick) {
		foreach(Cell cell in Grid.use.allCells){
			if (!cell.modified) {
				Diffuse(cell, tick, nextTick, EnergyType.Devotion, devotionSpread, devotionDegrade);
			}
		}
	}
	void UpdateGrid(int tick, int nextTick) {
		foreach(Cell cell in Grid.use.allCells){
			TickCell(cell, nextTick, tick);
		}
	}

	public void TickCell(Cell cell, int tick, int nextTick) {
		CellList neighbors = cell.neighbors.Copy();
		neighbors.FilterType(CellType.Land);
	}

	/// <summary>
	/// Each remaining unit has a chance, set by spread, to give one unit to every neighbor that is
	/// a city or holds less than the remaining amount. Lost can go negative, which reduces what
	/// stays in the cell. Example: 10 with degrade 0.6 leaves 4 units to try, and keeps 6 minus
	/// whatever went out.
	/// </summary>
	void Diffuse(Cell cell, int tick, int nextTick, EnergyType energy, float spread, float degrade) {
		// Add amount of energy within cell
		int amount = cell.energy.Get(energy, tick);
		int lost = Mathf.RoundToInt(amount * degrade);
		amount -= lost;
		for (int i = 0; i < amount; i++) {
			float random = UnityEngine.Random.Range(0f,1f);
			if (random < spread) {
				foreach(Cell neighbor in cell.neighbors.Cells){
					if (neighbor.city || neighbor.energy.Get(energy, tick) < amount) {
						neighbor.energy.Add(energy, 1, nextTick);
						lost -= 1;
					}else{
						// This target was too high
					}
				}
			}
		}
		cell.energy.Add(energy, lost, nextTick);
	}

	public void TickMarker(Marker marker, int tick, int nextTick) {
		marker.SendMessage("_OnMarkerTick", marker, SendMessageOptions.DontRequireReceiver);
	}
	public void TickCity(City city, int tick, int nextTick) {
		// Analyze the empire around the city
		foreach (Cell cell in city.influence.Cells){
			city.energy.AddAllFrom(cell.energy, nextTick);
		}
	}

	/// <summary>
	/// Sums three Perlin layers: 0 to 70, −20 to 20 and −10 to 10, so the result is in −30 to 100.
	/// The seed shifts the tick, so the same seed and tick give the same value.
	/// </summary>
	public int CalculateRandomNoise(float x, float y, int tick) {
		tick += seed * 3;
		int value = 0;

		float speed = 0.25f;

		// Layer 1
		float percent = Perlin.NoiseNormalized(x * 0.15f + (tick * 0.0001f * speed), y * 0.15f + (tick * 0.0002f * speed));
		int layer = Mathf.RoundToInt(percent * 70);
		value += layer;

		// Layer 2
		percent = Perlin.NoiseNormalized(x * 0.4f + (tick * 0.2f * speed), y * 0.4f + (tick * 0.02f * speed));
		layer = Mathf.RoundToInt(percent * 40) - 20;
		value += layer;

		// Layer 3
		percent = Perlin.NoiseNormalized(x * 0.7f + (tick * 0.3f * speed), y * 0.7f + (tick * 0.03f * speed));
		layer = Mathf.RoundToInt(percent * 20) - 10;
		value += layer;

		return value;

	}
	public void TickFinished(int tick, int nextTick) {
		foreach (Cell cell in Grid.use.allCells){
			energyGrid.AddAllFrom(cell.energy, nextTick);
		}
		foreach (City city in EmpireGame.use.cities){
			energyCity.AddAllFrom(city.energy, nextTick);
		}
	}
	public void TurnFinished() {
	}
}
