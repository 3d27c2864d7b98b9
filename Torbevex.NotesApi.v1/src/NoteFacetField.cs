using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Specifies a faceted search field.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[JsonConverter(typeof(NoteFacetFieldJsonConverter))]
	public struct NoteFacetField : IEquatable<NoteFacetField>
	{
		/// <summary>
		/// Creates an instance from a string value returned by the service.
		/// </summary>
		/// <param name="value">A string value returned by the service.</param>
		/// <remarks>Values that are defined by the client library are available as static properties.</remarks>
		public NoteFacetField(string value)
		{
			// Keeps the value as given, so a facet the service knows but this library does not is
			// still carried through requests and responses.
			m_value = value;
		}

		/// <summary>
		/// Returns the value as a string.
		/// </summary>
		public override string ToString()
		{
			// Null from default(NoteFacetField) reads as empty, which matches no defined facet.
			return m_value ?? "";
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public bool Equals(NoteFacetField other)
		{
			// Case-insensitive: "AnchorBibleBook" equals AnchorBibleBook, whose stored value is
			// "anchorBibleBook".
			return StringComparer.OrdinalIgnoreCase.Equals(ToString(), other.ToString());
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is NoteFacetField && Equals((NoteFacetField) obj);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode()
		{
			// Shares the comparer with Equals so equal facets hash alike, which sets and
			// dictionary keys depend on.
			return StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		}

		/// <summary>
		/// Returns true if the two instances are equal.
		/// </summary>
		public static bool operator==(NoteFacetField left, NoteFacetField right)
		{
			return left.Equals(right);
		}

		/// <summary>
		/// Returns true if the two instances are not equal.
		/// </summary>
		public static bool operator!=(NoteFacetField left, NoteFacetField right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// Returns true if the value is defined by the client library (and thus not unknown).
		/// </summary>
		public bool IsDefined()
		{
			// Uses the case-insensitive Equals, so IsDefined is true for "TAG" too.
			return s_values.Contains(this);
		}

		/// <summary>
		/// Returns all values that are defined by the client library.
		/// </summary>
		public static IReadOnlyList<NoteFacetField> GetValues()
		{
			// Returns the same shared read-only list on every call.
			return s_values;
		}

		/// <summary>
		/// Counts notes by their NoteKind.
		/// </summary>
		public static readonly NoteFacetField NoteKind = new NoteFacetField("noteKind");

		/// <summary>
		/// Counts notes by the date they were created.
		/// </summary>
		public static readonly NoteFacetField Created = new NoteFacetField("created");

		/// <summary>
		/// Counts notes by the date they were modified.
		/// </summary>
		public static readonly NoteFacetField Modified = new NoteFacetField("modified");

		/// <summary>
		/// Counts notes by their anchor type.
		/// </summary>
		public static readonly NoteFacetField AnchorKind = new NoteFacetField("anchorKind");

		/// <summary>
		/// Counts notes by their anchor data type.
		/// </summary>
		public static readonly NoteFacetField AnchorDataType = new NoteFacetField("anchorDataType");

		/// <summary>
		/// Counts notes by their anchor language code.
		/// </summary>
		public static readonly NoteFacetField AnchorLanguage = new NoteFacetField("anchorLanguage");

		/// <summary>
		/// Counts notes by their anchor resource ID.
		/// </summary>
		public static readonly NoteFacetField AnchorResource = new NoteFacetField("anchorResource");

		/// <summary>
		/// Counts notes by their anchor Bible book ID.
		/// </summary>
		public static readonly NoteFacetField AnchorBibleBook = new NoteFacetField("anchorBibleBook");

		/// <summary>
		/// Counts notes by their anchor workflow template ID.
		/// </summary>
		public static readonly NoteFacetField AnchorWorkflowTemplate = new NoteFacetField("anchorWorkflowTemplate");

		/// <summary>
		/// Counts notes by their document workflow instance ID.
		/// </summary>
		public static readonly NoteFacetField AnchorWorkflowKey = new NoteFacetField("anchorWorkflowKey");

		/// <summary>
		/// Counts notes by their anchor guide section ID.
		/// </summary>
		public static readonly NoteFacetField AnchorGuideSection = new NoteFacetField("anchorGuideSection");

		/// <summary>
		/// Counts notes by their tag.
		/// </summary>
		public static readonly NoteFacetField Tag = new NoteFacetField("tag");

		/// <summary>
		/// Counts notes by their notebook.
		/// </summary>
		public static readonly NoteFacetField Notebook = new NoteFacetField("notebook");

		/// <summary>
		/// Counts notes by their author.
		/// </summary>
		public static readonly NoteFacetField Author = new NoteFacetField("author");

		/// <summary>
		/// Counts notes by their anchor input id.
		/// </summary>
		public static readonly NoteFacetField AnchorInputId = new NoteFacetField("anchorInputId");

		/// <summary>
		/// Fifteen defined facets; GetValues returns them in this order. It has to stay after the
		/// fields it lists, because static initializers run top to bottom. An earlier position
		/// would fill it with null-valued instances, making IsDefined true only for the empty
		/// value.
		/// </summary>
		private static readonly ReadOnlyCollection<NoteFacetField> s_values = new ReadOnlyCollection<NoteFacetField>(new[]
		{
			NoteKind,
			Created,
			Modified,
			AnchorKind,
			AnchorDataType,
			AnchorLanguage,
			AnchorResource,
			AnchorBibleBook,
			AnchorWorkflowTemplate,
			AnchorWorkflowKey,
			AnchorGuideSection,
			Tag,
			Notebook,
			Author,
			AnchorInputId,
		});

		private readonly string m_value;

		/// <summary>
		/// Serializes and deserializes NoteFacetField to its string value.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
		public sealed class NoteFacetFieldJsonConverter : Facility.Core.ServiceEnumJsonConverter<NoteFacetField>
		{
			/// <inheritdoc />
			protected override NoteFacetField CreateCore(string value)
			{
				// No validation here; check IsDefined where only known facets are acceptable.
				return new NoteFacetField(value);
			}
		}
	}
}
