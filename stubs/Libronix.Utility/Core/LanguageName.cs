// Stands in for Libronix.Utility.LanguageName (outside utility library): a language tag such as "en" or "en-US".
using System;
using System.Linq;
using Newtonsoft.Json;

namespace Libronix.Utility
{
	/// <summary>
	/// A language tag (BCP 47 form): a 2-3 letter language, then '-'-separated parts of 1-8 letters or digits.
	/// Tags compare ignoring case.
	/// </summary>
	[JsonConverter(typeof(LanguageNameJsonConverter))]
	public readonly struct LanguageName : IEquatable<LanguageName>
	{
		public LanguageName(string name)
		{
			if (!IsValid(name))
				throw new ArgumentException("Not a language name: " + name, nameof(name));
			m_name = name;
		}

		public static LanguageName? TryCreate(string name) => IsValid(name) ? new LanguageName(name) : default(LanguageName?);

		/// <summary>
		/// The whole tag, e.g. "en-US".
		/// </summary>
		public string FullName => m_name ?? "";

		public override string ToString() => FullName;

		public bool Equals(LanguageName other) => string.Equals(FullName, other.FullName, StringComparison.OrdinalIgnoreCase);

		public override bool Equals(object obj) => obj is LanguageName other && Equals(other);

		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(FullName);

		public static bool operator ==(LanguageName left, LanguageName right) => left.Equals(right);

		public static bool operator !=(LanguageName left, LanguageName right) => !left.Equals(right);

		static bool IsValid(string name)
		{
			if (string.IsNullOrEmpty(name))
				return false;
			string[] parts = name.Split('-');
			if (parts[0].Length < 2 || parts[0].Length > 3 || !parts[0].All(IsAsciiLetter))
				return false;
			return parts.Skip(1).All(part => part.Length >= 1 && part.Length <= 8 && part.All(ch => IsAsciiLetter(ch) || ch >= '0' && ch <= '9'));
		}

		static bool IsAsciiLetter(char ch) => ch >= 'a' && ch <= 'z' || ch >= 'A' && ch <= 'Z';

		readonly string m_name;
	}

	/// <summary>
	/// Writes a <see cref="LanguageName"/> as its tag string.
	/// </summary>
	public sealed class LanguageNameJsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType) => objectType == typeof(LanguageName) || objectType == typeof(LanguageName?);

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return objectType == typeof(LanguageName) ? throw new JsonSerializationException("Null language name.") : null;
			if (reader.TokenType != JsonToken.String)
				throw new JsonSerializationException("Expected a language name string.");
			return LanguageName.TryCreate((string) reader.Value) ?? throw new JsonSerializationException("Invalid language name: " + reader.Value);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(((LanguageName) value).FullName);
	}
}
