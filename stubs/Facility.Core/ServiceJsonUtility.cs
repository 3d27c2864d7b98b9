// Stands in for Facility.Core's ServiceJsonUtility (outside library): the JSON form of DTOs and results (camelCase names, nulls left out).
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Facility.Core
{
	/// <summary>
	/// Reads and writes service JSON: camelCase property names, null values omitted, dates kept as strings.
	/// </summary>
	public static class ServiceJsonUtility
	{
		public static JsonSerializerSettings CreateJsonSerializerSettings() =>
			new JsonSerializerSettings
			{
				ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy() },
				NullValueHandling = NullValueHandling.Ignore,
				DateParseHandling = DateParseHandling.None,
				MissingMemberHandling = MissingMemberHandling.Ignore,
			};

		public static string ToJson(object value) => JsonConvert.SerializeObject(value, Formatting.None, s_settings);

		public static void ToJsonWriter(object value, JsonWriter writer) => s_serializer.Serialize(writer, value);

		public static T FromJson<T>(string json) => (T) FromJson(json, typeof(T));

		public static object FromJson(string json, Type type) => JsonConvert.DeserializeObject(json, type, s_settings);

		public static T FromJToken<T>(JToken token) => token == null ? default(T) : token.ToObject<T>(s_serializer);

		public static object FromJToken(JToken token, Type type) => token?.ToObject(type, s_serializer);

		public static JToken ToJToken(object value) => value == null ? null : JToken.FromObject(value, s_serializer);

		private static readonly JsonSerializerSettings s_settings = CreateJsonSerializerSettings();
		private static readonly JsonSerializer s_serializer = JsonSerializer.Create(s_settings);
	}
}
