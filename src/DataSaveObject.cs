/*
 * Captures a scene object as its prefab path, name, position and chosen component fields, and
 * rebuilds it from that record. The constructor first broadcasts OnSave so components can fill
 * DataSave-typed fields. It then walks every MonoComponent on the object and its children by
 * reflection. Each field whose type derives from DataSave, or that carries the Save attribute,
 * goes into one DataSaveField. Load reverses this: it instantiates the prefab, finds each
 * component by type name and child path, writes the values back, then broadcasts OnLoadAwake.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;

/// <summary>
/// One saved field: where it lives (component type name, child path, field name) and the slot
/// holding its value, chosen by the field's type.
/// </summary>
[System.Serializable]
public class DataSaveField
{
	public string component;
	/// <summary>
	/// With the writer skipping default values, an empty child path is left out of the file; the
	/// initializer brings it back as string.Empty on read, which is what Load checks for.
	/// </summary>
	[DefaultValue("")]
	public string child = string.Empty;
	public string field;
	
	/// <summary>
	/// Only one of d, f, s, i or v is used per entry, decided by the field type when it is saved
	/// and again when it is loaded.
	/// </summary>
	public DataSave d;
	[DefaultValue(0.0f)]
	public float f;
	public string s;
	[DefaultValue(0)]
	public int i;
	public Vector3 v;	
}

public class DataSaveObject
{
	public string prefab;
	public string name;
	public Vector3 position;
	public List<DataSaveField> savedFields = new List<DataSaveField>();
	
	public DataSaveObject( SaveObject so )
	{	
		prefab = so.path;
		name = so.name;
		position = so.transform.position;
		
		// OnSave runs before the reflection pass, so a DataSave field a component fills here, such
		// as SaveObject's private state, is captured below.
		so.BroadcastMessage( "OnSave", this );

		var objects = so.GetComponentsInChildren<MonoComponent>();
		foreach ( var c in objects )
		{
			var t = c.GetType();	
			string childPath = string.Empty;
			// Components on the root keep an empty child path; deeper ones store a path relative
			// to the root, later resolved with FindChild.
			if ( c.transform != so.transform ) childPath = c.GetFullName(so.transform);	
			// NonPublic and Instance flags let private fields be saved too.
			var fields = t.GetFields(BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.NonPublic | BindingFlags.Instance);
			foreach ( var f in fields )
			{
				bool shouldSave = false;
				if ( f.FieldType.IsSubclassOf(typeof(DataSave)) ) shouldSave = true;
				
				var attribs = f.GetCustomAttributes( true );
				foreach ( var a in attribs )
				{
					if ( a is Save ) shouldSave = true;
				}
				
				if ( shouldSave == true )
				{
					var df = new DataSaveField();
					df.component = c.GetType().ToString();
					df.field = f.Name;
					df.child = childPath;
					
					if ( f.FieldType == typeof(int) ) df.i = (int) f.GetValue( c );
					// Bools are stored as 1 or 0 in the int slot; Load treats only 1 as true.
					if ( f.FieldType == typeof(bool) ) df.i = ((bool) f.GetValue( c )) ? 1 : 0;
					if ( f.FieldType == typeof(float) ) df.f = (float) f.GetValue( c );
					if ( f.FieldType == typeof(string) ) df.s = f.GetValue( c ) as string;
					if ( f.FieldType == typeof(Vector3) ) df.v = (Vector3) f.GetValue( c );
					// Enums go in the int slot as their underlying value.
					if ( f.FieldType.IsSubclassOf(typeof(System.Enum)) ) df.i = (int) f.GetValue( c );
					if ( f.FieldType.IsSubclassOf(typeof(DataSave)) ) df.d = f.GetValue( c ) as DataSave;
					if ( f.FieldType.IsSubclassOf(typeof(MonoComponent)) )
					{
						// A reference to another component is stored as its prefab path, not as an
						// object.
						df.s = Database.use.prefabs.GetPathFromPrefab(f.GetValue( c ) as MonoComponent);
					}
					
					savedFields.Add( df );
				}
			}	
		}
	}
	
	public SaveObject Load()
	{
		var prefab = Database.use.prefabs.GetPrefabForPath<SaveObject>( this.prefab );	
		if ( prefab == null ) 
		{
			Debug.LogWarning("SaveObject can't find prefab: " + this.prefab);
			return null;
		}
		
		// The saved name is reapplied after instantiation, since the instance gets a fresh name.
		var obj = SaveObject.Instantiate<SaveObject>(prefab);
		obj.transform.position = position;
		obj.name = name;
									
		foreach ( var field in savedFields )
		{
			UnityEngine.Component component = null;			
			// An empty child path means the component sits on the root object.
			if ( field.child == string.Empty )
			{
				component = obj.GetComponent( field.component );
			}
			else
			{
				var subObject = obj.transform.FindChild(field.child);
				if ( subObject ) component = subObject.GetComponent( field.component );
			}
			
			// A missing component (renamed type, changed prefab hierarchy) only logs a warning,
			// and that field is skipped.
			if ( !component ) 
			{
				Debug.LogWarning("SaveObject can't find component: " + field.component + " (" + prefab.name + ")");
				continue;
			}
			
			var t = component.GetType();
			var f = t.GetField( field.field, BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.NonPublic | BindingFlags.Instance );
			
			if ( f.FieldType == typeof(int) ) f.SetValue( component, field.i );
			if ( f.FieldType == typeof(bool) ) f.SetValue( component, field.i == 1 );
			if ( f.FieldType == typeof(float) ) f.SetValue( component, field.f );
			if ( f.FieldType == typeof(string) ) f.SetValue( component, field.s );
			if ( f.FieldType == typeof(Vector3) ) f.SetValue( component, field.v );
			if ( f.FieldType.IsSubclassOf(typeof(System.Enum)) ) f.SetValue( component, field.i );
			if ( f.FieldType.IsSubclassOf(typeof(DataSave)) ) f.SetValue( component, field.d );
			if ( f.FieldType.IsSubclassOf(typeof(MonoComponent)) ) 
			{
				// The generic prefab lookup is closed over the field's runtime type through
				// reflection, because that type is known only at run time.
				var getPrefabForPath = typeof(PrefabDatabase).GetMethod("GetPrefabForPath").MakeGenericMethod(f.FieldType);
				var fieldPrefab = getPrefabForPath.Invoke( Database.use.prefabs, new object[]{ field.s } );
				f.SetValue( component, fieldPrefab );
			}
		}
		
		// Sent after all fields are restored, so receivers see the loaded values.
		obj.BroadcastMessage( "OnLoadAwake", this );
		
		return obj;
	}
	
	public DataSaveObject()
	{
		
	}
}
