using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Facility.Core;
using Newtonsoft.Json;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Kind of note. Only supports the values documented below. Additional values may be provided in the future..
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[JsonConverter(typeof(NoteKindJsonConverter))]
	public struct NoteKind : IEquatable<NoteKind>
	{
		/// <summary>
		/// Create a new note kind.
		/// </summary>
		public NoteKind(string value)
		{
			m_value = value;
		}

		/// <summary>
		/// Converts the note kind to its equivalent string representation.
		/// </summary>
		public override string ToString() => m_value ?? "";

		/// <summary>
		/// Determines whether the two note kind values are equal.
		/// </summary>
		public bool Equals(NoteKind other) => StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());

		/// <summary>
		/// Determines whether the two note kind values are equal.
		/// </summary>
		public override bool Equals(object obj) => obj is NoteKind && Equals((NoteKind) obj);

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());

		/// <summary>
		/// Determines whether the two note kind values are equal.
		/// </summary>
		public static bool operator ==(NoteKind left, NoteKind right) => left.Equals(right);

		/// <summary>
		/// Determines whether the two note kind values aren't equal.
		/// </summary>
		public static bool operator !=(NoteKind left, NoteKind right) => !left.Equals(right);

		/// <summary>
		/// Determines whether the note kind value is one of the defined values.
		/// </summary>
		public bool IsDefined() => s_values.Contains(this);

		/// <summary>
		/// Gets the list of defined note kind values.
		/// </summary>
		public static IReadOnlyList<NoteKind> GetValues() => s_values;

		/// <summary>
		/// Note — the user entered content themselves, including rank, indent, and the note’s title.
		/// </summary>
		public static readonly NoteKind Note = new NoteKind("note");

		/// <summary>
		/// Highlight — style and tag are set, no other content.
		/// </summary>
		public static readonly NoteKind Highlight = new NoteKind("highlight");

		/// <summary>
		/// Clipping — may have more than one anchor, has a clip source, and has content.
		/// </summary>
		public static readonly NoteKind Clipping = new NoteKind("clipping");

		/// <summary>
		/// Response — these are a response to something else, and clear out other fields.
		/// </summary>
		public static readonly NoteKind Response = new NoteKind("response");

		private static readonly ReadOnlyCollection<NoteKind> s_values = new ReadOnlyCollection<NoteKind>(new[] { Note, Highlight, Clipping, Response });

		private readonly string m_value;

		/// <summary>
		/// JSON serialization converter for <see cref="NoteKind"/>.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
		public sealed class NoteKindJsonConverter : ServiceEnumJsonConverter<NoteKind>
		{
			/// <summary>
			/// Create a new note kind.
			/// </summary>
			protected override NoteKind CreateCore(string value) => new NoteKind(value);
		}
	}
}
