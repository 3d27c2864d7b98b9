// Stands in for Facility.Core's ServiceEnumJsonConverter (outside library): writes a generated string enum as its text and reads it back.
using System;
using Newtonsoft.Json;

namespace Facility.Core
{
	/// <summary>
	/// JSON converter of a generated string enum: written as <c>ToString()</c>, read through <see cref="CreateCore"/>.
	/// </summary>
	public abstract class ServiceEnumJsonConverter<T> : JsonConverter
		where T : struct
	{
		protected abstract T CreateCore(string value);

		public override bool CanConvert(Type objectType) => objectType == typeof(T) || objectType == typeof(T?);

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			if (value == null)
				writer.WriteNull();
			else
				writer.WriteValue(value.ToString());
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
			{
				if (objectType == typeof(T))
					throw new JsonSerializationException($"Null is not a {typeof(T).Name}.");
				return null;
			}
			if (reader.TokenType != JsonToken.String)
				throw new JsonSerializationException($"Expected a string for {typeof(T).Name}, found {reader.TokenType}.");
			return CreateCore((string) reader.Value);
		}
	}
}
