using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Specifies a field of a notebook.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[JsonConverter(typeof(NotebookFieldJsonConverter))]
	public struct NotebookField : IEquatable<NotebookField>
	{
		/// <summary>
		/// Creates an instance from a string value returned by the service.
		/// </summary>
		/// <param name="value">A string value returned by the service.</param>
		/// <remarks>Values that are defined by the client library are available as static properties.</remarks>
		public NotebookField(string value)
		{
			// Any string is kept as given, including null and values the client library does not
			// define, so an unknown value from the service survives a round trip.
			m_value = value;
		}

		/// <summary>
		/// Returns the value as a string.
		/// </summary>
		public override string ToString()
		{
			// A null value, as in default(NotebookField), reads as the empty string, so
			// default(NotebookField) equals new NotebookField("") and new NotebookField(null).
			return m_value ?? "";
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public bool Equals(NotebookField other)
		{
			// Comparison ignores case: new NotebookField("TITLE") equals Title, while its ToString
			// still returns "TITLE" as stored.
			return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is NotebookField && Equals((NotebookField) obj);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			// Uses the same case-insensitive comparer as Equals so that equal values hash alike in
			// dictionaries and sets.
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public static bool operator==(NotebookField left, NotebookField right)
		{
			return left.Equals(right);
		}

		/// <summary>
		/// Returns true if the two instances are not equal.
		/// </summary>
		public static bool operator!=(NotebookField left, NotebookField right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// Returns true if the value is defined by the client library (and thus not unknown).
		/// </summary>
		public bool IsDefined()
		{
			// Contains goes through Equals, so this check also ignores case.
			return s_values.Contains(this);
		}

		/// <summary>
		/// Returns all values that are defined by the client library.
		/// </summary>
		public static IReadOnlyList<NotebookField> GetValues()
		{
			return s_values;
		}

		/// <summary>
		/// The ID of the notebook.
		/// </summary>
		public static readonly NotebookField Id = new NotebookField("id");

		/// <summary>
		/// The revision of the properties of the notebook.
		/// </summary>
		public static readonly NotebookField Revision = new NotebookField("revision");

		/// <summary>
		/// The time when the notebook was created.
		/// </summary>
		public static readonly NotebookField Created = new NotebookField("created");

		/// <summary>
		/// The time when the notebook (properties) was last modified.
		/// </summary>
		public static readonly NotebookField Modified = new NotebookField("modified");

		/// <summary>
		/// The ID of the user that created the notebook.
		/// </summary>
		public static readonly NotebookField CreatedBy = new NotebookField("createdBy");

		/// <summary>
		/// The ID of the user that last modified the notebook (properties).
		/// </summary>
		public static readonly NotebookField ModifiedBy = new NotebookField("modifiedBy");

		/// <summary>
		/// True if the note is trashed (and can be undone by calling RestoreNotebook).
		/// </summary>
		public static readonly NotebookField IsTrashed = new NotebookField("isTrashed");

		/// <summary>
		/// True if the note is permanently deleted.
		/// </summary>
		public static readonly NotebookField IsDeleted = new NotebookField("isDeleted");

		/// <summary>
		/// The title of the notebook.
		/// </summary>
		public static readonly NotebookField Title = new NotebookField("title");

		/// <summary>
		/// An arbitrary value that's intended for use by the application.
		/// </summary>
		public static readonly NotebookField ImportId = new NotebookField("importId");

		/// <summary>
		/// The number of notes in the notebook.
		/// </summary>
		public static readonly NotebookField NoteCount = new NotebookField("noteCount");

		/// <summary>
		/// When clients share a notebook, the notebook mirrors a document that houses the shared data. When
		/// present, indicates the ID of the document mirrored by the notebook.
		/// </summary>
		public static readonly NotebookField DocumentId = new NotebookField("documentId");

		/// <summary>
		/// If the authenticated user has access to this notebook, contains the user's role for the notebook.
		/// </summary>
		public static readonly NotebookField Role = new NotebookField("role");

		/// <summary>
		/// Must stay below the static fields it lists: static initializers run in textual order,
		/// and moving this above them would capture instances with a null value. The order here is
		/// the order GetValues returns.
		/// </summary>
		private static readonly ReadOnlyCollection<NotebookField> s_values = new ReadOnlyCollection<NotebookField>(new[]
		{
			Id,
			Revision,
			Created,
			Modified,
			CreatedBy,
			ModifiedBy,
			IsTrashed,
			IsDeleted,
			Title,
			ImportId,
			NoteCount,
			DocumentId,
			Role,
		});

		private readonly string m_value;

		/// <summary>
		/// Serializes and deserializes NotebookField to its string value.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
		public sealed class NotebookFieldJsonConverter : Facility.Core.ServiceEnumJsonConverter<NotebookField>
		{
			/// <inheritdoc />
			protected override NotebookField CreateCore(string value)
			{
				// No validation here; an unknown string becomes an instance for which IsDefined is
				// false.
				return new NotebookField(value);
			}
		}
	}
}
