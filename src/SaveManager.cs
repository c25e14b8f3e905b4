/*
 * Owns the save files: the global and game records, the fog texture and the empire snapshot, plus
 * a debug weapon loadout in PlayerPrefs. Save objects register while enabled, and SaveEmpire
 * records each of them with the grid cells, camera and simulation. Data files go through one
 * pipeline: JSON with type names, a 16-digit hash prefix, compression, a byte XOR and a one-byte
 * compression header. ReadSaveFile undoes these steps in reverse and returns null on a missing
 * file or hash mismatch. LoadEmpire is a coroutine that spreads cell and object restoration over
 * frames.
 */
using UnityEngine;
using ICSharpCode;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.IO;

public class SaveManager : MonoSingleton<SaveManager>
{
	[InspectorNote("Save Data", "Serialized save data for debugging")]
	public bool noteData;
	public DataSaveGlobal global;
	public DataSaveGame game;
	[InspectorNote("Internal", "Debug and internal stuff")]
	public bool noteDebug;
	public bool saveRawJSON;
	public List<SaveObject> saveObjects = new List<SaveObject>();
	
	/// <summary>
	/// Repeating key for the byte XOR applied after compression and undone before decompression.
	/// </summary>
	byte[] xor = {0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07};
	
	public override void Init()
	{
		// Only the global and game records load at start; the empire and fog data load through
		// their own calls.
		LoadGlobal();
		LoadGame();
	}
	
	// Set up a new campaign
	public void SaveNewGame()
	{
		// Clearing the game folder first removes the old campaign's empire and fog files before
		// the new ones are written.
		AztezFile.DeleteFolder("game");
		game = new DataSaveGame();
		SaveAll();
	}
	
	public void SaveAll()
	{
		// Save data for the campaign
		SaveFOW();
		SaveGlobal();
		SaveGame();
		SaveEmpire();
	}
		
	public void SaveGlobal()
	{
		WriteSaveFile(global, "global", string.Empty, SaveCompressionType.CZF);
	}

	public void LoadGlobal()
	{
		global = ReadSaveFile<DataSaveGlobal>( "global", string.Empty );
		if ( global == null ) global = new DataSaveGlobal();
	}

	public void SaveGame()
	{
		WriteSaveFile(game, "game", string.Empty, SaveCompressionType.CZF);
	}
	
	public void LoadGame()
	{
		game = ReadSaveFile<DataSaveGame>( "game", string.Empty );
		if ( game == null ) game = new DataSaveGame();
	}
	
	public void SaveFOW()
	{
		if ( MonoSingleton<FOWSystem>.exists )
		{
			// The fog texture is stored as PNG in the game folder, and only when the fog system
			// exists.
			byte[] bytes = FOWSystem.use.mTexture1.EncodeToPNG();	
			AztezFile.Save( bytes, "fow.png", "game" );
		}
	}
	
	public void LoadFOW()
	{
		byte[] bytes = AztezFile.Load( "fow.png", "game" );
		if ( bytes != null ) FOWSystem.use.LoadFromBytes( bytes );
	}
	
	public void SaveWeaponLoadout( WeaponLoadout loadout )
	{
		var json = Newtonsoft.Json.JsonConvert.SerializeObject(loadout);
		PlayerPrefs.SetString ("_debugWeaponLoad", json);
	}
	
	public WeaponLoadout LoadWeaponLoadout()
	{
		WeaponLoadout load = null;
		// "none" is the fallback when nothing is stored, and in that case null is returned.
		var json = PlayerPrefs.GetString("_debugWeaponLoad", "none");
		if ( json != "none" )
		{
			load = Newtonsoft.Json.JsonConvert.DeserializeObject<WeaponLoadout>(json);
		}
		return load;
	}
		
	public void SaveEmpire()
	{
		var data = new DataSaveEmpire();
		
		// Without a camera the position and rotation stay at their default values.
		if ( MonoSingleton<EmpireCamera>.exists )
		{
			data.cameraPosition = EmpireCamera.use.transform.position;
			data.cameraRotation = EmpireCamera.use.transform.rotation;
		}
		
		data.simulation = new DataSaveSimulation(EmpireSimulation.use);
		
		foreach ( var cell in Grid.use.allCells )
		{
			data.cells.Add( new DataSaveCell(cell) );
		}
		
		foreach ( var so in saveObjects )
		{
			data.savedObjects.Add( new DataSaveObject(so) );
		}
		
		// Created with the finished snapshot just before it is written.
		new MessageEmpireSave(data);
		// BZIP2 is used for this file; the global and game files use CZF.
		WriteSaveFile(data, "empire", "game", SaveCompressionType.BZIP2);
	}
	
	public IEnumerator LoadEmpire()
	{
		var data = ReadSaveFile<DataSaveEmpire>( "empire", "game" );
		// Yielding once before anything is applied lets a frame pass after the read.
		yield return null;
		if ( data == null ) yield break;
		
		EmpireCamera.use.SetPosition( data.cameraPosition, data.cameraRotation );
		EmpireSimulation.use.Load( data.simulation );
		
		// Cells are applied 200 per frame: 1000 cells take 5 yields.
		int perFrame = 200;
		int count = 0;
		foreach ( var savedCell in data.cells )
		{
			var cell = Grid.use.lookupCellByName[savedCell.path];
			if ( savedCell.height > 0 ) Debug.Log( "height > 0 on " + cell.name );
			cell.energy.LoadInt( savedCell.energy.saved );
			cell.ChangeType( savedCell.type );
			cell.isRoad = savedCell.isRoad;
			cell.SetVisibility( savedCell.reveal );
			
			// State entries are added into the cell's existing state.
			savedCell.state.LoadInto(cell.state);
			
			var tilePrefab = Database.use.prefabs.GetPrefabForPath<Tile>(savedCell.tile.prefab);
			cell.SetTileFromPrefab( tilePrefab, savedCell.tile.rotation );
			cell.SetHeight( savedCell.height );

			count ++;
			if ( count >= perFrame )
			{
				count = 0;
				yield return null;
			}
		}

		// Batching runs once, after every tile has been placed.
		StaticBatchingUtility.Combine( Grid.use.gameObject );
		
		
		var activeObjects = new List<SaveObject>();
		// One object is restored per frame; each Load fires OnLoadAwake on its object.
		foreach ( var so in data.savedObjects )
		{
			activeObjects.Add( so.Load() );	
			yield return null;
		}
		
		foreach ( var so in activeObjects )
		{
			// OnLoadStart only goes out after all objects exist, and passes the record stored
			// during OnLoadAwake.
			so.BroadcastMessage("OnLoadStart", so.data, SendMessageOptions.DontRequireReceiver );
			yield return null;
		}
		
		yield return null;
	}
	
	bool WriteSaveFile<T>( T data, string filename, string folder = "", SaveCompressionType compression = SaveCompressionType.CZF )
		where T : DataSave
	{
		filename = filename + ".az"; 
		
		var settings = new Newtonsoft.Json.JsonSerializerSettings
		{
			TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto,
			NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
			DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore,
		};
		settings.Converters.Add(new Vector2Converter());
		settings.Converters.Add(new Vector3Converter());
		
		// Convert to JSON
		var json = Newtonsoft.Json.JsonConvert.SerializeObject( data, saveRawJSON ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None, settings );
		
		// Create Hash
		var jsonBytes = Encoding.UTF8.GetBytes(json);
		// The hash covers the JSON exactly as formatted, so indented and compact saves each check
		// against their own text.
		var hash = xxHashSharp.xxHash.CalculateHash(jsonBytes, -1, 0);
		// Zero-padded to 16 hex digits, so the reader can always cut exactly 16 characters.
		string hex = string.Format("{0:X16}", hash);		

		// Prefix
		json = hex + json;	
		
		// Compress
		byte[] bytes = null;	
		if ( compression == SaveCompressionType.CZF )
		{
			bytes = CLZF2.Compress( Encoding.UTF8.GetBytes(json) );
		}
		else if ( compression == SaveCompressionType.BZIP2 )
		{
			var inMemoryStream = new MemoryStream(Encoding.UTF8.GetBytes(json));
			var outMemoryStream = new MemoryStream();
			ICSharpCode.SharpZipLib.BZip2.BZip2.Compress( inMemoryStream, outMemoryStream,false, 8192 );
			bytes = outMemoryStream.ToArray();
		}
		
		// Encrypt
		bytes = EncryptDecrypt(bytes, xor);
		
		// Add 1-byte header
		byte[] save = new byte[bytes.Length+1];
		// The first byte records the compression type so the reader needs no other hint.
		save[0] = (byte) compression;
		bytes.CopyTo(save, 1);
		
		AztezFile.Save( save, filename, folder );
		
		if ( saveRawJSON == true )
		{
			// The debug copy is the JSON after the hash prefix was added, written uncompressed and
			// without the XOR.
			AztezFile.Save( json, filename+".json", folder );
		}
		
		// Returns true whenever it finishes.
		return true;
	}
	
	T ReadSaveFile<T>( string filename, string folder = "" ) where T : DataSave
	{
		filename = filename + ".az"; 
		if ( !AztezFile.Exists(filename, folder) ) 
		{
			Debug.LogWarning("Trying to load non-existent file: " + folder + "/" + filename);
			return null;
		}
		
		var raw = AztezFile.Load( filename, folder );
		
		// Parse header
		var header = (SaveCompressionType) raw[0];
		
		// Cut off header
		byte[] bytes = new byte[raw.Length-1];
		Array.Copy(raw, 1, bytes, 0, bytes.Length);

		// Decrypt
		bytes = EncryptDecrypt(bytes, xor); 
		
		// Decompress 
		byte[] output = null;
		if ( header == SaveCompressionType.CZF )
		{
			output = CLZF2.Decompress( bytes );
		}
		else if ( header == SaveCompressionType.BZIP2 )
		{
			var inMemoryStream = new MemoryStream(bytes);
			var outMemoryStream = new MemoryStream();
			ICSharpCode.SharpZipLib.BZip2.BZip2.Decompress( inMemoryStream, outMemoryStream, false );
			output = outMemoryStream.ToArray();
		}
		
		string json = Encoding.UTF8.GetString(output);
		
		// Find prefixed hash
		var hashPrefix = json.Substring(0,16);

		json = json.Substring(16);
		
		var jsonBytes = Encoding.UTF8.GetBytes(json);
		var hash = xxHashSharp.xxHash.CalculateHash(jsonBytes, -1, 0);
		string hex = string.Format("{0:X16}", hash);
		
		// Any change to the JSON after writing makes the hashes differ; the load then fails with
		// null.
		if ( hashPrefix != hex )
		{
			Debug.LogError("Mismatch in save game data!");
			return null;
		}
		
		var settings = new Newtonsoft.Json.JsonSerializerSettings
		{
			TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto,
			SerializationBinder = new DataSaveBinder(),
		};
		settings.Converters.Add(new Vector2Converter());
		settings.Converters.Add(new Vector3Converter());

		// Fields missing from the JSON keep their constructor or initializer values.
		return Newtonsoft.Json.JsonConvert.DeserializeObject<T>( json, settings);
	}
	
	public void RegisterObject( SaveObject so )
	{
		// Called from SaveObject's OnEnable and OnDisable, so only enabled objects are in the list
		// when SaveEmpire runs.
		saveObjects.Add( so );
	}
	
	public void UnregisterObject( SaveObject so )
	{
		saveObjects.Remove( so );
	}
	
	public static byte[] EncryptDecrypt(byte[] data, byte[] key)
	{
	if (data == null) throw new ArgumentNullException("data");
	if (key == null) throw new ArgumentNullException("key");
	if (key.Length == 0) throw new ArgumentOutOfRangeException();
		
	// Changes the array in place and returns it; the key repeats, so with a 7-byte key, byte 9
	// uses key[2].
	for (int i = 0; i < data.Length; i++)
	{
	    data[i] = (byte) (data[i] ^ key[i % key.Length]);
	}
	return data;
	}
}
