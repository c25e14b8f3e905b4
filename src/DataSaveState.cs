/*
 * Holds a state's entries as strings and adds them back into a State or StateObject.
 */
using UnityEngine;

public class DataSaveState : DataSave
{
	public string[] states;
	
	public DataSaveState( State state )
	{
		states = state.ToArrayForSave();
	}
	
	public DataSaveState( StateObject state )
	{
		states = state.ToArrayForSave();
	}
	
	public DataSaveState()
	{
		
	}
	
	public void LoadInto( State state )
	{
		// A destroyed or absent State component ends the call without change.
		if ( !state ) return;
		
		// Entries are added on top of whatever the target already holds; nothing is cleared first.
		foreach ( var s in states )
		{
			state.Add( s );
		}
	}
	
	public void LoadInto( StateObject state )
	{
		if ( state == null ) return;
		
		foreach ( var s in states )
		{
			state.Add( s );
		}
	}
}
