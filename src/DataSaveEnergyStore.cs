/*
 * Wraps an energy store's integer form from SaveInt, read back with LoadInt.
 */
using UnityEngine;

public class DataSaveEnergyStore : DataSave
{
	public int[] saved;
	
	public DataSaveEnergyStore( EnergyStore store )
	{
		saved = store.SaveInt();
	}	
	
	public DataSaveEnergyStore()
	{
		
	}
}
