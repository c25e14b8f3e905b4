/*
 * Converts Vector2 to and from a JSON object with x and y members for Json.NET. CanConvert accepts
 * only the exact Vector2 type, so Vector2? is not claimed.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Writes a Vector2 as {"x":..,"y":..} and reads it back.
/// </summary>
public class Vector2Converter : JsonConverter
{
	public override bool CanConvert(Type objectType)
	{
		return objectType == typeof(Vector2);
	}

	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		var vector = (Vector2)value;
		writer.WriteStartObject();
		writer.WritePropertyName("x");
		writer.WriteValue(vector.x);
		writer.WritePropertyName("y");
		writer.WriteValue(vector.y);
		writer.WriteEndObject();
	}

	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
	{
		// A JSON null reads as the zero vector instead of reaching the object load.
		if(reader.TokenType == JsonToken.Null) return Vector2.zero;

		var obj = JObject.Load(reader);
		// An absent or null member falls back to 0, so {"x":3} reads as (3, 0).
		return new Vector2(
			obj.Value<float?>("x") ?? 0.0f,
			obj.Value<float?>("y") ?? 0.0f);
	}
}
