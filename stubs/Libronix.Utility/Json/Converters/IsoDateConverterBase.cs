// Stands in for the shared reading of the ISO date converters of Libronix.Utility.Json.Converters (outside utility library).
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Libronix.Utility.Json.Converters
{
	/// <summary>
	/// Reads and writes one value type (and its nullable form) as ISO 8601 text.
	/// </summary>
	public abstract class IsoDateConverterBase<T> : JsonConverter where T : struct
	{
		public override bool CanConvert(Type objectType) => objectType == typeof(T) || objectType == typeof(T?);

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return objectType == typeof(T?) ? null : throw new JsonSerializationException("Null " + typeof(T).Name + ".");
			if (reader.TokenType == JsonToken.Date)
				return FromDate(reader.Value);
			if (reader.TokenType != JsonToken.String)
				throw new JsonSerializationException("Expected an ISO 8601 string.");
			string text = (string) reader.Value;
			if (objectType == typeof(T?) && text.Length == 0)
				return null;
			return Parse(text) ?? throw new JsonSerializationException("Invalid ISO 8601 value: " + text);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(Format((T) value));

		protected abstract T? Parse(string text);

		protected abstract string Format(T value);

		protected abstract T FromDate(object value);

		protected static DateTimeOffset? ParseOffset(string text) =>
			DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var value) ? value : default(DateTimeOffset?);
	}
}
