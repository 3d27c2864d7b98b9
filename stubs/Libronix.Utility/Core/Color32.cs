// Stands in for Libronix.Utility.Color32 (outside utility library): a 32-bit ARGB colour with an invariant "#AARRGGBB" text form.
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace Libronix.Utility
{
	[JsonConverter(typeof(Color32JsonConverter))]
	public readonly struct Color32 : IEquatable<Color32>
	{
		public Color32(byte a, byte r, byte g, byte b)
		{
			A = a;
			R = r;
			G = g;
			B = b;
		}

		public byte A { get; }
		public byte R { get; }
		public byte G { get; }
		public byte B { get; }

		public static Color32 FromArgb(int a, int r, int g, int b) => new Color32(checked((byte) a), checked((byte) r), checked((byte) g), checked((byte) b));

		public static Color32 FromArgb(int argb) => new Color32((byte) (argb >> 24), (byte) (argb >> 16), (byte) (argb >> 8), (byte) argb);

		public int ToArgb() => A << 24 | R << 16 | G << 8 | B;

		/// <summary>
		/// Parses "#AARRGGBB" or "#RRGGBB" (opaque).
		/// </summary>
		public static Color32 ParseInvariant(string value) => TryParseInvariant(value) ?? throw new FormatException("Not a colour: " + value);

		public static Color32? TryParseInvariant(string value)
		{
			if (value == null || value.Length < 1 || value[0] != '#' || (value.Length != 9 && value.Length != 7) ||
				!uint.TryParse(value.AsSpan(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint argb))
				return null;
			if (value.Length == 7)
				argb |= 0xFF000000;
			return FromArgb(unchecked((int) argb));
		}

		public string ToInvariantString() => "#" + ((uint) ToArgb()).ToString("X8", CultureInfo.InvariantCulture);

		public override string ToString() => ToInvariantString();

		public bool Equals(Color32 other) => ToArgb() == other.ToArgb();

		public override bool Equals(object obj) => obj is Color32 other && Equals(other);

		public override int GetHashCode() => ToArgb();

		public static bool operator ==(Color32 left, Color32 right) => left.Equals(right);

		public static bool operator !=(Color32 left, Color32 right) => !left.Equals(right);
	}

	/// <summary>
	/// Writes a <see cref="Color32"/> as its "#AARRGGBB" string.
	/// </summary>
	public sealed class Color32JsonConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType) => objectType == typeof(Color32) || objectType == typeof(Color32?);

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return objectType == typeof(Color32) ? throw new JsonSerializationException("Null colour.") : null;
			if (reader.TokenType != JsonToken.String)
				throw new JsonSerializationException("Expected a colour string.");
			return Color32.TryParseInvariant((string) reader.Value) ?? throw new JsonSerializationException("Invalid colour: " + reader.Value);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(((Color32) value).ToInvariantString());
	}
}
