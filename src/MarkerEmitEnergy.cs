/*
 * Every tickInterval-th simulated tick, adds a fixed amount of one energy type to a random nearby
 * cell. The amount is rolled once, on Awake.
 */
using UnityEngine;

public class MarkerEmitEnergy : MonoComponent {
	public DiceRandom amount;
	[Save]
	public int _amount;
	public EnergyType energy;
	public int tickInterval = 1;
	[InspectorNote("Internal", "")]
	public bool noteInternal;

	//
	//
	//
	void Awake() {
		_amount = amount.result;
	}

	//
	//
	//
	void _OnMarkerTick(Marker marker) {
		if (EmpireSimulation.use.tickSimulated % tickInterval != 0) return;
		marker.cell.nearby.Random.energy.Add(energy, _amount);
	}

}
