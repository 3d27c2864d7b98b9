using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Specifies a highlight for text in a note.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[JsonConverter(typeof(NoteHighlightJsonConverter))]
	public struct NoteHighlight : IEquatable<NoteHighlight>
	{
		/// <summary>
		/// Creates an instance from a string value returned by the service.
		/// </summary>
		/// <param name="value">A string value returned by the service.</param>
		/// <remarks>Values that are defined by the client library are available as static properties.</remarks>
		public NoteHighlight(string value)
		{
			// Any string is kept, so a highlight style unknown to this library is preserved.
			m_value = value;
		}

		/// <summary>
		/// Returns the value as a string.
		/// </summary>
		public override string ToString()
		{
			// Null from default(NoteHighlight) reads as empty, which is distinct from None.
			return m_value ?? "";
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public bool Equals(NoteHighlight other)
		{
			// Case-insensitive, so "Underline" equals Underline.
			return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is NoteHighlight && Equals((NoteHighlight) obj);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			// Must use the same comparer as Equals to keep hashing consistent.
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public static bool operator==(NoteHighlight left, NoteHighlight right)
		{
			return left.Equals(right);
		}

		/// <summary>
		/// Returns true if the two instances are not equal.
		/// </summary>
		public static bool operator!=(NoteHighlight left, NoteHighlight right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// Returns true if the value is defined by the client library (and thus not unknown).
		/// </summary>
		public bool IsDefined()
		{
			// Relies on the case-insensitive Equals.
			return s_values.Contains(this);
		}

		/// <summary>
		/// Returns all values that are defined by the client library.
		/// </summary>
		public static IReadOnlyList<NoteHighlight> GetValues()
		{
			return s_values;
		}

		/// <summary>
		/// No highlight.
		/// </summary>
		public static readonly NoteHighlight None = new NoteHighlight("none");

		/// <summary>
		/// A custom highlight.
		/// </summary>
		public static readonly NoteHighlight Custom = new NoteHighlight("custom");

		/// <summary>
		/// A highlighted background.
		/// </summary>
		public static readonly NoteHighlight Highlight = new NoteHighlight("highlight");

		/// <summary>
		/// A shaded background.
		/// </summary>
		public static readonly NoteHighlight Glow = new NoteHighlight("glow");

		/// <summary>
		/// An underline.
		/// </summary>
		public static readonly NoteHighlight Underline = new NoteHighlight("underline");

		/// <summary>
		/// A double underline.
		/// </summary>
		public static readonly NoteHighlight DoubleUnderline = new NoteHighlight("doubleUnderline");

		/// <summary>
		/// Six defined highlights in the order GetValues returns. None is an ordinary entry, so
		/// IsDefined is true for it; only unknown strings and the empty value are undefined. Keep
		/// this after the fields, as static initializers run in textual order.
		/// </summary>
		private static readonly ReadOnlyCollection<NoteHighlight> s_values = new ReadOnlyCollection<NoteHighlight>(new[]
		{
			None,
			Custom,
			Highlight,
			Glow,
			Underline,
			DoubleUnderline,
		});

		private readonly string m_value;

		/// <summary>
		/// Serializes and deserializes NoteHighlight to its string value.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
		public sealed class NoteHighlightJsonConverter : Facility.Core.ServiceEnumJsonConverter<NoteHighlight>
		{
			/// <inheritdoc />
			protected override NoteHighlight CreateCore(string value)
			{
				// Unknown strings pass through without error.
				return new NoteHighlight(value);
			}
		}
	}
}
