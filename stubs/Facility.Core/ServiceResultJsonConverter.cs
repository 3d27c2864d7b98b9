// Stands in for Facility.Core's JSON form of ServiceResult (outside library): {"value":...} on success, {"error":{...}} on failure.
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facility.Core
{
	/// <summary>
	/// Reads and writes a <see cref="ServiceResult"/> as <c>{"value":...}</c> or <c>{"error":{...}}</c>; the value and
	/// error are always in the service JSON form, whatever serializer writes the result.
	/// </summary>
	public sealed class ServiceResultJsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType) => typeof(ServiceResult).IsAssignableFrom(objectType);

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var result = (ServiceResult) value;
			writer.WriteStartObject();
			if (result.IsFailure)
			{
				writer.WritePropertyName("error");
				ServiceJsonUtility.ToJsonWriter(result.Error, writer);
			}
			else
			{
				var type = result.GetType();
				if (type.IsGenericType)
				{
					var resultValue = type.GetMethod(nameof(ServiceResult<object>.GetValueOrDefault)).Invoke(result, null);
					if (resultValue != null)
					{
						writer.WritePropertyName("value");
						ServiceJsonUtility.ToJsonWriter(resultValue, writer);
					}
				}
			}
			writer.WriteEndObject();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return null;

			// Date-like strings stay strings, as in the service JSON form.
			var dateParseHandling = reader.DateParseHandling;
			reader.DateParseHandling = DateParseHandling.None;
			JObject jObject;
			try
			{
				jObject = JObject.Load(reader);
			}
			finally
			{
				reader.DateParseHandling = dateParseHandling;
			}
			var errorToken = jObject["error"];
			ServiceErrorDto error = errorToken == null || errorToken.Type == JTokenType.Null ? null : ServiceJsonUtility.FromJToken<ServiceErrorDto>(errorToken);

			if (!objectType.IsGenericType)
				return error != null ? ServiceResult.Failure(error) : objectType == typeof(ServiceResultFailure) ? throw new JsonSerializationException("A failure needs an error.") : ServiceResult.Success();

			var valueType = objectType.GetGenericArguments()[0];
			var factory = typeof(ServiceResultJsonConverter).GetMethod(nameof(Create), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(valueType);
			if (error != null)
				return factory.Invoke(null, new object[] { null, error });
			var valueToken = jObject["value"];
			var resultValue = valueToken == null || valueToken.Type == JTokenType.Null ? null : ServiceJsonUtility.FromJToken(valueToken, valueType);
			return factory.Invoke(null, new[] { resultValue, null });
		}

		private static ServiceResult<T> Create<T>(object value, ServiceErrorDto error) =>
			error != null ? ServiceResult.Failure(error) : ServiceResult.Success(value == null ? default(T) : (T) value);
	}
}
