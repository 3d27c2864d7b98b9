using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.NotesApi.v1
{
	[GeneratedCode("fsdgencsharp", "")]
	[JsonConverter(typeof(NoteSortJsonConverter))]
	public struct NoteSort : IEquatable<NoteSort>
	{
		public NoteSort(string value)
		{
			m_value = value;
		}

		public override string ToString() => m_value ?? "";
		public bool Equals(NoteSort other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		public override bool Equals(object obj) => obj is NoteSort && Equals((NoteSort) obj);
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		public static bool operator ==(NoteSort left, NoteSort right) => left.Equals(right);
		public static bool operator !=(NoteSort left, NoteSort right) => !left.Equals(right);
		public bool IsDefined() => s_values.Contains(this);
		public static IReadOnlyList<NoteSort> GetValues() => s_values;

		public static readonly NoteSort CreatedDesc = new NoteSort("createdDesc");
		public static readonly NoteSort CreatedAsc = new NoteSort("createdAsc");
		public static readonly NoteSort ModifiedDesc = new NoteSort("modifiedDesc");
		public static readonly NoteSort ModifiedAsc = new NoteSort("modifiedAsc");
		public static readonly NoteSort Placement = new NoteSort("placement");
		public static readonly NoteSort Reference = new NoteSort("reference");
		public static readonly NoteSort TextRange = new NoteSort("textRange");

		private static readonly ReadOnlyCollection<NoteSort> s_values = new ReadOnlyCollection<NoteSort>(new[] { CreatedDesc, CreatedAsc, ModifiedDesc, ModifiedAsc, Placement, Reference, TextRange });

		public sealed class NoteSortJsonConverter : ServiceEnumJsonConverter<NoteSort>
		{
			protected override NoteSort CreateCore(string value)
			{
				return new NoteSort(value);
			}
		}

		private readonly string m_value;
	}
}
