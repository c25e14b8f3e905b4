/*
 * Registers its object with SaveManager while enabled, and round-trips a State component through
 * its own private DataSaveState. OnSave captures the state before the reflection pass; since the
 * field's type derives from DataSave it is stored with the other fields. OnLoadAwake runs after
 * those fields are restored and adds the state back.
 */
using UnityEngine;

public class SaveObject : MonoComponent
{
	/// <summary>
	/// Prefab path read by DataSaveObject; restored objects are found by it.
	/// </summary>
	[HideInInspector]
	public string path;
	public DataSaveObject data;
	
	private DataSaveState saveState;
	
	void OnEnable()
	{
		if ( SaveManager.exists ) SaveManager.use.RegisterObject( this );
	}

	void OnDisable()
	{
		if ( SaveManager.exists ) SaveManager.use.UnregisterObject( this );
	}
	
	public void OnSave( DataSaveObject data )
	{
		if ( GetComponent<State>() ) saveState = new DataSaveState( GetComponent<State>() );
	}

	public void OnLoadAwake( DataSaveObject data )
	{	
		// Kept so OnLoadStart, broadcast later by SaveManager, receives this record.
		this.data = data;
		
		if ( saveState != null ) saveState.LoadInto( GetComponent<State>() );
	}
	
	public void OnLoadStart( DataSaveObject data )
	{
	}
}

/// <summary>
/// Marks a field of a save object's component to be stored.
/// </summary>
public sealed class Save : System.Attribute 
{
}
