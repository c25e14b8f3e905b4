/*
 * Snapshot of one grid cell, keyed by the cell's name so loading can find the live cell again.
 */
using UnityEngine;

public class DataSaveCell 
{
	public string path;
	public int height;
	public CellType type;
	public bool isRoad;
	public DataSaveEnergyStore energy;
	public DataSaveState state;
	public DataSaveTile tile;
	public float reveal;
	
	public DataSaveCell( Cell cell )
	{
		// The name is the lookup key that LoadEmpire uses in the grid's name table.
		path = cell.name;
		height = cell.height;
		isRoad = cell.isRoad;
		energy = new DataSaveEnergyStore(cell.energy);
		state = new DataSaveState(cell.state);
		tile = new DataSaveTile(cell.tile);
		type = cell.cellType;
		reveal = cell.visibility;
	}
	
	/// <summary>
	/// Parameterless constructor used when the JSON reader rebuilds the object.
	/// </summary>
	public DataSaveCell()
	{
		
	}
}
