// Stands in for Libronix.Utility.Json.JsonUtility (outside utility library): JSON over Newtonsoft.Json.
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Libronix.Utility.Json
{
	/// <summary>
	/// Reads and writes JSON: camelCase member names (explicit [JsonProperty] names and dictionary keys kept),
	/// null members left out, date-like strings kept as strings.
	/// </summary>
	public static class JsonUtility
	{
		public static string ToJson(this object value) => ToJson(value, null);

		public static string ToJson(this object value, JsonOutputSettings settings)
		{
			var serializer = CreateSerializer(settings, null);
			using var writer = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
			serializer.Serialize(writer, value);
			return writer.ToString();
		}

		/// <summary>
		/// The number of UTF-8 bytes of the value's JSON.
		/// </summary>
		public static int ToJsonByteCount(this object value) => Encoding.UTF8.GetByteCount(ToJson(value));

		public static T FromJson<T>(this string json) => FromJson<T>(json, null);

		public static T FromJson<T>(this string json, JsonInputSettings settings)
		{
			var serializer = CreateSerializer(null, settings);
			using var reader = new JsonTextReader(new StringReader(json));
			var value = serializer.Deserialize<T>(reader);
			// trailing content after the value is an error
			if (reader.Read() && reader.TokenType != JsonToken.Comment)
				throw new JsonReaderException("Additional text found in JSON after the value.");
			return value;
		}

		public static T FromJToken<T>(JToken token) => FromJToken<T>(token, null);

		public static T FromJToken<T>(JToken token, JsonInputSettings settings) => token.ToObject<T>(CreateSerializer(null, settings));

		public static JObject Clone(JObject value) => (JObject) value?.DeepClone();

		public static T Clone<T>(this T token) where T : JToken => (T) token?.DeepClone();

		public static JsonSerializerSettings CreateSerializerSettings(JsonOutputSettings outputSettings, JsonInputSettings inputSettings) =>
			new JsonSerializerSettings
			{
				ContractResolver = s_contractResolver,
				NullValueHandling = NullValueHandling.Ignore,
				DateParseHandling = DateParseHandling.None,
				MissingMemberHandling = inputSettings?.IgnoresExtraProperties ?? false ? MissingMemberHandling.Ignore : MissingMemberHandling.Error,
				Formatting = outputSettings?.IsIndented ?? false ? Formatting.Indented : Formatting.None,
				Culture = System.Globalization.CultureInfo.InvariantCulture,
			};

		static JsonSerializer CreateSerializer(JsonOutputSettings outputSettings, JsonInputSettings inputSettings) =>
			JsonSerializer.Create(CreateSerializerSettings(outputSettings, inputSettings));

		static readonly IContractResolver s_contractResolver = new DefaultContractResolver
		{
			NamingStrategy = new CamelCaseNamingStrategy { ProcessDictionaryKeys = false, OverrideSpecifiedNames = false },
		};
	}
}
