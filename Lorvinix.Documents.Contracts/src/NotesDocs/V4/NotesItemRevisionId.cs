/*
 * Identifies one revision of a notes item by its Id and Revision guids, plus a HasV3Data flag kept
 * only in memory. The class-level converter writes and reads only id and rev, so HasV3Data is
 * never serialized and reads back as false. IsEquivalentTo compares all three values. The two
 * static comparers ignore HasV3Data: IdentityComparer matches on Id alone, and EquivalenceComparer
 * matches on Id and Revision.
 */
using System;
using System.Collections.Generic;
using Libronix.Utility;
using Libronix.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	[JsonConverter(typeof(NotesItemRevisionIdJsonConverter))]
	public sealed class NotesItemRevisionId : IHasEquivalence<NotesItemRevisionId>
	{
		public NotesItemRevisionId()
		{
		}

		[JsonProperty("id", Required = Required.Always), JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
		public Guid Id { get; set; }

		[JsonProperty("rev", Required = Required.Always), JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
		public Guid Revision { get; set; }

		[JsonIgnore]
		public bool HasV3Data { get; set; }

		public NotesItemRevisionId Clone()
		{
			// Clone uses the private copy constructor, which copies all three properties.
			return new NotesItemRevisionId(this);
		}

		public bool IsEquivalentTo(NotesItemRevisionId other)
		{
			return other != null
				&& other.Id == this.Id
				&& other.Revision == this.Revision
				&& other.HasV3Data == this.HasV3Data;
		}

		private NotesItemRevisionId(NotesItemRevisionId source)
		{
			this.Id = source.Id;
			this.Revision = source.Revision;
			this.HasV3Data = source.HasV3Data;
		}

		public static readonly IEqualityComparer<NotesItemRevisionId> IdentityComparer = new IdentityComparerImpl();

		public static readonly IEqualityComparer<NotesItemRevisionId> EquivalenceComparer = new EquivalenceComparerImpl();

		private sealed class IdentityComparerImpl : IEqualityComparer<NotesItemRevisionId>
		{
			public bool Equals(NotesItemRevisionId x, NotesItemRevisionId y)
			{
				// Two nulls are equal and a null never equals a non-null; two revisions of the
				// same item count as equal here.
				return (x == null) ? (y == null) : (y != null && x.Id == y.Id);
			}

			public int GetHashCode(NotesItemRevisionId obj)
			{
				return obj.Id.GetHashCode();
			}
		}

		private sealed class EquivalenceComparerImpl : IEqualityComparer<NotesItemRevisionId>
		{
			public bool Equals(NotesItemRevisionId x, NotesItemRevisionId y)
			{
				return (x == null) ? (y == null) : (y != null && x.Id == y.Id && x.Revision == y.Revision);
			}

			public int GetHashCode(NotesItemRevisionId obj)
			{
				return HashCodeUtility.CombineHashCodes(obj.Id.GetHashCode(), obj.Revision.GetHashCode());
			}
		}
	}
}
