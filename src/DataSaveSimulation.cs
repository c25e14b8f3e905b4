/*
 * Simulation seed and the count of simulated ticks, handed to EmpireSimulation.Load on load.
 */
using UnityEngine;

public class DataSaveSimulation
{
	public int seed;
	public int tick;
	
	public DataSaveSimulation()
	{
		
	}
	
	public DataSaveSimulation( EmpireSimulation simulation )
	{
		seed = simulation.seed;
		tick = simulation.tickSimulated;
	}
}
