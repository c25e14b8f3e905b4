using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

/// <summary>
/// Lets a save file name only the game's own save data types, so reading one builds nothing else.
/// </summary>
public class DataSaveBinder : DefaultSerializationBinder
{
	public override Type BindToType(string assemblyName, string typeName)
	{
		Type type = typeof(DataSave).Assembly.GetType(typeName);
		if (type == null || !type.IsSubclassOf(typeof(DataSave)))
			throw new JsonSerializationException("Save data names a type it may not hold: " + typeName);
		return type;
	}
}
