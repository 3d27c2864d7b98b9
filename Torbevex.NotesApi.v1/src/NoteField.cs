using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Specifies a field of a note.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[JsonConverter(typeof(NoteFieldJsonConverter))]
	public struct NoteField : IEquatable<NoteField>
	{
		/// <summary>
		/// Creates an instance from a string value returned by the service.
		/// </summary>
		/// <param name="value">A string value returned by the service.</param>
		/// <remarks>Values that are defined by the client library are available as static properties.</remarks>
		public NoteField(string value)
		{
			// Stores any string unchecked, so a field name added on the service side can still be
			// carried through requests and responses before this library lists it.
			m_value = value;
		}

		/// <summary>
		/// Returns the value as a string.
		/// </summary>
		public override string ToString()
		{
			// Null, as in default(NoteField), reads as the empty string.
			return m_value ?? "";
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public bool Equals(NoteField other)
		{
			// Ignores case: new NoteField("ANCHORINDEX") equals AnchorIndex, while its ToString
			// stays "ANCHORINDEX".
			return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			// A boxed string is never equal, even one that matches the value.
			return obj is NoteField && Equals((NoteField) obj);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			// Uses the same comparer as Equals, keeping hashes consistent with equality.
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public static bool operator==(NoteField left, NoteField right)
		{
			// Both operators defer to Equals, so == also ignores case.
			return left.Equals(right);
		}

		/// <summary>
		/// Returns true if the two instances are not equal.
		/// </summary>
		public static bool operator!=(NoteField left, NoteField right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// Returns true if the value is defined by the client library (and thus not unknown).
		/// </summary>
		public bool IsDefined()
		{
			// Case-insensitive through Equals; false for the empty value.
			return s_values.Contains(this);
		}

		/// <summary>
		/// Returns all values that are defined by the client library.
		/// </summary>
		public static IReadOnlyList<NoteField> GetValues()
		{
			// Returns the shared read-only list, not a copy.
			return s_values;
		}

		/// <summary>
		/// The ID of the note.
		/// </summary>
		public static readonly NoteField Id = new NoteField("id");

		/// <summary>
		/// The revision of the properties of the note.
		/// </summary>
		public static readonly NoteField Revision = new NoteField("revision");

		/// <summary>
		/// The time when the note was created.
		/// </summary>
		public static readonly NoteField Created = new NoteField("created");

		/// <summary>
		/// The time when the note (properties) was last modified.
		/// </summary>
		public static readonly NoteField Modified = new NoteField("modified");

		/// <summary>
		/// The ID of the user that created the note.
		/// </summary>
		public static readonly NoteField CreatedBy = new NoteField("createdBy");

		/// <summary>
		/// The ID of the user that last modified the note (properties).
		/// </summary>
		public static readonly NoteField ModifiedBy = new NoteField("modifiedBy");

		/// <summary>
		/// True if the note is trashed (and can be undone by calling RestoreNote).
		/// </summary>
		public static readonly NoteField IsTrashed = new NoteField("isTrashed");

		/// <summary>
		/// True if the note is permanently deleted (but listed anyway to support syncing deletions).
		/// </summary>
		public static readonly NoteField IsDeleted = new NoteField("isDeleted");

		/// <summary>
		/// The kind of the note.
		/// </summary>
		public static readonly NoteField NoteKind = new NoteField("noteKind");

		/// <summary>
		/// The note content.
		/// </summary>
		public static readonly NoteField Content = new NoteField("content");

		/// <summary>
		/// The note style.
		/// </summary>
		public static readonly NoteField Style = new NoteField("style");

		/// <summary>
		/// The note anchor(s).
		/// </summary>
		public static readonly NoteField Anchors = new NoteField("anchors");

		/// <summary>
		/// The notee tags.
		/// </summary>
		public static readonly NoteField Tags = new NoteField("tags");

		/// <summary>
		/// The note placement settings.
		/// </summary>
		public static readonly NoteField Placement = new NoteField("placement");

		/// <summary>
		/// The note labels.
		/// </summary>
		public static readonly NoteField Labels = new NoteField("labels");

		/// <summary>
		/// An arbitrary value that's intended for use by the application.
		/// </summary>
		public static readonly NoteField ImportId = new NoteField("importId");

		/// <summary>
		/// Non-null when this note contains information copied from a note in another notebook.
		/// </summary>
		public static readonly NoteField Clipping = new NoteField("clipping");

		/// <summary>
		/// If the authenticated user has access to this note's notebook, contains the user's role for the notebook.
		/// </summary>
		public static readonly NoteField Role = new NoteField("role");

		/// <summary>
		/// If there is one, the index of which anchor was most relevant for this note.
		/// </summary>
		public static readonly NoteField AnchorIndex = new NoteField("anchorIndex");

		/// <summary>
		/// Nineteen defined fields, in the order GetValues returns. This must follow the field
		/// declarations: static initializers run in textual order, so declaring it first would
		/// store null-valued instances, and then only the empty value would report IsDefined as
		/// true.
		/// </summary>
		private static readonly ReadOnlyCollection<NoteField> s_values = new ReadOnlyCollection<NoteField>(new[]
		{
			Id,
			Revision,
			Created,
			Modified,
			CreatedBy,
			ModifiedBy,
			IsTrashed,
			IsDeleted,
			NoteKind,
			Content,
			Style,
			Anchors,
			Tags,
			Placement,
			Labels,
			ImportId,
			Clipping,
			Role,
			AnchorIndex,
		});

		/// <summary>
		/// Readonly, so an instance never changes once built, and its equality and hash stay
		/// stable.
		/// </summary>
		private readonly string m_value;

		/// <summary>
		/// Serializes and deserializes NoteField to its string value.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
		public sealed class NoteFieldJsonConverter : Facility.Core.ServiceEnumJsonConverter<NoteField>
		{
			/// <inheritdoc />
			protected override NoteField CreateCore(string value)
			{
				// Wraps whatever string the JSON holds; unknown names are not rejected.
				return new NoteField(value);
			}
		}
	}
}
