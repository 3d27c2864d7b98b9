using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Specifies the order in which notebooks are returned.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[JsonConverter(typeof(NotebookSortJsonConverter))]
	public struct NotebookSort : IEquatable<NotebookSort>
	{
		/// <summary>
		/// Creates an instance from a string value returned by the service.
		/// </summary>
		/// <param name="value">A string value returned by the service.</param>
		/// <remarks>Values that are defined by the client library are available as static properties.</remarks>
		public NotebookSort(string value)
		{
			// Keeps sort names unknown to this library as given, so they round-trip unchanged.
			m_value = value;
		}

		/// <summary>
		/// Returns the value as a string.
		/// </summary>
		public override string ToString()
		{
			// Null, as in default(NotebookSort), becomes the empty string, which equals no defined
			// sort.
			return m_value ?? "";
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public bool Equals(NotebookSort other)
		{
			// Ignores case: new NotebookSort("CreatedDesc") equals CreatedDesc, whose stored value
			// is "createdDesc".
			return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is NotebookSort && Equals((NotebookSort) obj);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			// Hashes with the same comparer as Equals to keep the two consistent.
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public static bool operator==(NotebookSort left, NotebookSort right)
		{
			return left.Equals(right);
		}

		/// <summary>
		/// Returns true if the two instances are not equal.
		/// </summary>
		public static bool operator!=(NotebookSort left, NotebookSort right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// Returns true if the value is defined by the client library (and thus not unknown).
		/// </summary>
		public bool IsDefined()
		{
			// Case-insensitive through Equals; an empty or null value is never defined.
			return s_values.Contains(this);
		}

		/// <summary>
		/// Returns all values that are defined by the client library.
		/// </summary>
		public static IReadOnlyList<NotebookSort> GetValues()
		{
			return s_values;
		}

		/// <summary>
		/// Created newest to oldest.
		/// </summary>
		public static readonly NotebookSort CreatedDesc = new NotebookSort("createdDesc");

		/// <summary>
		/// Created oldest to newest.
		/// </summary>
		public static readonly NotebookSort CreatedAsc = new NotebookSort("createdAsc");

		/// <summary>
		/// Modified newest to oldest.
		/// </summary>
		public static readonly NotebookSort ModifiedDesc = new NotebookSort("modifiedDesc");

		/// <summary>
		/// Modified oldest to newest.
		/// </summary>
		public static readonly NotebookSort ModifiedAsc = new NotebookSort("modifiedAsc");

		/// <summary>
		/// By title.
		/// </summary>
		public static readonly NotebookSort Title = new NotebookSort("title");

		/// <summary>
		/// Declared after the fields it lists, since static initializers run top to bottom; above
		/// them it would hold null-valued entries. GetValues returns this order.
		/// </summary>
		private static readonly ReadOnlyCollection<NotebookSort> s_values = new ReadOnlyCollection<NotebookSort>(new[]
		{
			CreatedDesc,
			CreatedAsc,
			ModifiedDesc,
			ModifiedAsc,
			Title,
		});

		private readonly string m_value;

		/// <summary>
		/// Serializes and deserializes NotebookSort to its string value.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
		public sealed class NotebookSortJsonConverter : Facility.Core.ServiceEnumJsonConverter<NotebookSort>
		{
			/// <inheritdoc />
			protected override NotebookSort CreateCore(string value)
			{
				// Accepts any string without validation.
				return new NotebookSort(value);
			}
		}
	}
}
