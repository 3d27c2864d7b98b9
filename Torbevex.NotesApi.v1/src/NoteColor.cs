using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Specifies a color for a note or anchor style.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[JsonConverter(typeof(NoteColorJsonConverter))]
	public struct NoteColor : IEquatable<NoteColor>
	{
		/// <summary>
		/// Creates an instance from a string value returned by the service.
		/// </summary>
		/// <param name="value">A string value returned by the service.</param>
		/// <remarks>Values that are defined by the client library are available as static properties.</remarks>
		public NoteColor(string value)
		{
			// Stores the string as given, with no check against the defined colors; a color the
			// service adds later is kept unchanged.
			m_value = value;
		}

		/// <summary>
		/// Returns the value as a string.
		/// </summary>
		public override string ToString()
		{
			// A null value, as in default(NoteColor), reads as the empty string, so a default
			// instance equals new NoteColor("") but none of the defined colors.
			return m_value ?? "";
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public bool Equals(NoteColor other)
		{
			// Case is ignored: new NoteColor("DARKGRAY") == DarkGray is true and IsDefined returns
			// true, but ToString still returns "DARKGRAY".
			return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Boxed values of other types, including strings, are never equal.
			return obj is NoteColor && Equals((NoteColor) obj);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			// Must use the same comparer as Equals, or "Red" and "red" would be equal yet hash
			// differently and be lost in sets.
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public static bool operator==(NoteColor left, NoteColor right)
		{
			return left.Equals(right);
		}

		/// <summary>
		/// Returns true if the two instances are not equal.
		/// </summary>
		public static bool operator!=(NoteColor left, NoteColor right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// Returns true if the value is defined by the client library (and thus not unknown).
		/// </summary>
		public bool IsDefined()
		{
			// Linear search over 32 entries that relies on the case-insensitive Equals.
			return s_values.Contains(this);
		}

		/// <summary>
		/// Returns all values that are defined by the client library.
		/// </summary>
		public static IReadOnlyList<NoteColor> GetValues()
		{
			// Returns the shared read-only collection itself; callers cannot change it.
			return s_values;
		}

		/// <summary>
		/// A dark gray color.
		/// </summary>
		public static readonly NoteColor DarkGray = new NoteColor("darkGray");

		/// <summary>
		/// A gray color.
		/// </summary>
		public static readonly NoteColor Gray = new NoteColor("gray");

		/// <summary>
		/// A light gray color.
		/// </summary>
		public static readonly NoteColor LightGray = new NoteColor("lightGray");

		/// <summary>
		/// A pale gray color.
		/// </summary>
		public static readonly NoteColor PaleGray = new NoteColor("paleGray");

		/// <summary>
		/// A dark red color.
		/// </summary>
		public static readonly NoteColor DarkRed = new NoteColor("darkRed");

		/// <summary>
		/// A red color.
		/// </summary>
		public static readonly NoteColor Red = new NoteColor("red");

		/// <summary>
		/// A light red color.
		/// </summary>
		public static readonly NoteColor LightRed = new NoteColor("lightRed");

		/// <summary>
		/// A pale red color.
		/// </summary>
		public static readonly NoteColor PaleRed = new NoteColor("paleRed");

		/// <summary>
		/// A dark orange color.
		/// </summary>
		public static readonly NoteColor DarkOrange = new NoteColor("darkOrange");

		/// <summary>
		/// An orange color.
		/// </summary>
		public static readonly NoteColor Orange = new NoteColor("orange");

		/// <summary>
		/// A light orange color.
		/// </summary>
		public static readonly NoteColor LightOrange = new NoteColor("lightOrange");

		/// <summary>
		/// A pale orange color.
		/// </summary>
		public static readonly NoteColor PaleOrange = new NoteColor("paleOrange");

		/// <summary>
		/// A dark yellow color.
		/// </summary>
		public static readonly NoteColor DarkYellow = new NoteColor("darkYellow");

		/// <summary>
		/// A yellow color.
		/// </summary>
		public static readonly NoteColor Yellow = new NoteColor("yellow");

		/// <summary>
		/// A light yellow color.
		/// </summary>
		public static readonly NoteColor LightYellow = new NoteColor("lightYellow");

		/// <summary>
		/// A pale yellow color.
		/// </summary>
		public static readonly NoteColor PaleYellow = new NoteColor("paleYellow");

		/// <summary>
		/// A dark green color.
		/// </summary>
		public static readonly NoteColor DarkGreen = new NoteColor("darkGreen");

		/// <summary>
		/// A green color.
		/// </summary>
		public static readonly NoteColor Green = new NoteColor("green");

		/// <summary>
		/// A light green color.
		/// </summary>
		public static readonly NoteColor LightGreen = new NoteColor("lightGreen");

		/// <summary>
		/// A pale green color.
		/// </summary>
		public static readonly NoteColor PaleGreen = new NoteColor("paleGreen");

		/// <summary>
		/// A dark blue color.
		/// </summary>
		public static readonly NoteColor DarkBlue = new NoteColor("darkBlue");

		/// <summary>
		/// A blue color.
		/// </summary>
		public static readonly NoteColor Blue = new NoteColor("blue");

		/// <summary>
		/// A light blue color.
		/// </summary>
		public static readonly NoteColor LightBlue = new NoteColor("lightBlue");

		/// <summary>
		/// A pale blue color.
		/// </summary>
		public static readonly NoteColor PaleBlue = new NoteColor("paleBlue");

		/// <summary>
		/// A dark purple color.
		/// </summary>
		public static readonly NoteColor DarkPurple = new NoteColor("darkPurple");

		/// <summary>
		/// A purple color.
		/// </summary>
		public static readonly NoteColor Purple = new NoteColor("purple");

		/// <summary>
		/// A light purple color.
		/// </summary>
		public static readonly NoteColor LightPurple = new NoteColor("lightPurple");

		/// <summary>
		/// A pale purple color.
		/// </summary>
		public static readonly NoteColor PalePurple = new NoteColor("palePurple");

		/// <summary>
		/// A dark violet color.
		/// </summary>
		public static readonly NoteColor DarkViolet = new NoteColor("darkViolet");

		/// <summary>
		/// A violet color.
		/// </summary>
		public static readonly NoteColor Violet = new NoteColor("violet");

		/// <summary>
		/// A light violet color.
		/// </summary>
		public static readonly NoteColor LightViolet = new NoteColor("lightViolet");

		/// <summary>
		/// A pale violet color.
		/// </summary>
		public static readonly NoteColor PaleViolet = new NoteColor("paleViolet");

		/// <summary>
		/// Lists all 32 colors as eight hues (gray, red, orange, yellow, green, blue, purple,
		/// violet), each in the order dark, base, light, pale. GetValues returns them in this
		/// order, so index 4 * hue + shade picks a color; for example, 4 * 1 + 2 = 6 is LightRed.
		/// It must remain below the fields it lists, because static initializers run in textual
		/// order.
		/// </summary>
		private static readonly ReadOnlyCollection<NoteColor> s_values = new ReadOnlyCollection<NoteColor>(new[]
		{
			DarkGray,
			Gray,
			LightGray,
			PaleGray,
			DarkRed,
			Red,
			LightRed,
			PaleRed,
			DarkOrange,
			Orange,
			LightOrange,
			PaleOrange,
			DarkYellow,
			Yellow,
			LightYellow,
			PaleYellow,
			DarkGreen,
			Green,
			LightGreen,
			PaleGreen,
			DarkBlue,
			Blue,
			LightBlue,
			PaleBlue,
			DarkPurple,
			Purple,
			LightPurple,
			PalePurple,
			DarkViolet,
			Violet,
			LightViolet,
			PaleViolet,
		});

		private readonly string m_value;

		/// <summary>
		/// Serializes and deserializes NoteColor to its string value.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
		public sealed class NoteColorJsonConverter : Facility.Core.ServiceEnumJsonConverter<NoteColor>
		{
			/// <inheritdoc />
			protected override NoteColor CreateCore(string value)
			{
				// Any string, including one the library does not define, becomes a NoteColor.
				return new NoteColor(value);
			}
		}
	}
}
