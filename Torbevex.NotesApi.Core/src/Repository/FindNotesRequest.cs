using System;
using System.Collections.Generic;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// A note search as the repository runs it: the API request checked and resolved.
	/// </summary>
	public sealed class FindNotesRequest
	{
		public bool IsTrashed { get; set; }

		public string FoldedQuery { get; set; }

		public IReadOnlyList<string> FilterNoteIds { get; set; }

		public IReadOnlyList<NoteFacetFilterDto> Filters { get; set; }

		public NoteSort? Sort { get; set; }

		/// <summary>
		/// The resource whose current version the text-range sort orders by.
		/// </summary>
		public string TextRangeResourceId { get; set; }

		public int Limit { get; set; }

		public NoteKey NextKey { get; set; }

		public bool IncludeTotal { get; set; }

		public IReadOnlyList<NoteFacetRequestDto> Facets { get; set; }

		public ICollection<NoteField> Fields { get; set; }

		public NoteAnchorSettings AnchorSettings { get; set; }

		public NotesApiLocale Locale { get; set; }

		/// <summary>
		/// The user's offset from UTC, for the date facets (today, last 7 days, ...).
		/// </summary>
		public TimeSpan TimeZoneOffset { get; set; }
	}
}
