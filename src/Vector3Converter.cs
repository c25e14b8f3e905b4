/*
 * Converts Vector3 to and from a JSON object with x, y and z members for Json.NET, in the same way
 * as the Vector2 converter. CanConvert matches only the exact Vector3 type.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Writes a Vector3 as {"x":..,"y":..,"z":..} and reads it back.
/// </summary>
public class Vector3Converter : JsonConverter
{
	public override bool CanConvert(Type objectType)
	{
		return objectType == typeof(Vector3);
	}

	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		var vector = (Vector3)value;
		writer.WriteStartObject();
		writer.WritePropertyName("x");
		writer.WriteValue(vector.x);
		writer.WritePropertyName("y");
		writer.WriteValue(vector.y);
		writer.WritePropertyName("z");
		writer.WriteValue(vector.z);
		writer.WriteEndObject();
	}

	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
	{
		// A JSON null token gives Vector3.zero.
		if(reader.TokenType == JsonToken.Null) return Vector3.zero;

		var obj = JObject.Load(reader);
		// Each absent or null member falls back to 0, so {"y":1,"z":2} reads as (0, 1, 2).
		return new Vector3(
			obj.Value<float?>("x") ?? 0.0f,
			obj.Value<float?>("y") ?? 0.0f,
			obj.Value<float?>("z") ?? 0.0f);
	}
}
