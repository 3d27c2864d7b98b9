// Stands in for Libronix.Utility.Json.Converters.GuidLowerNoDashJsonConverter (outside utility library).
using System;
using Newtonsoft.Json;

namespace Libronix.Utility.Json.Converters
{
	/// <summary>
	/// Writes a Guid as 32 lowercase hex digits; reads any GUID string.
	/// </summary>
	public sealed class GuidLowerNoDashJsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType) => objectType == typeof(Guid) || objectType == typeof(Guid?);

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return objectType == typeof(Guid?) ? null : throw new JsonSerializationException("Null GUID.");
			if (reader.TokenType != JsonToken.String || !Guid.TryParse((string) reader.Value, out var guid))
				throw new JsonSerializationException("Invalid GUID: " + reader.Value);
			return guid;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(((Guid) value).ToLowerNoDashString());
	}
}
