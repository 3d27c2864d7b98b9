using System.Collections.Generic;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	public sealed class FindNotesResponse
	{
		public IReadOnlyList<NoteDto> Notes { get; set; }

		public NoteKey FirstKey { get; set; }

		public NoteKey NextKey { get; set; }

		public bool Partial { get; set; }

		public int? Total { get; set; }

		/// <summary>
		/// Per requested facet field, the values with their labels (when the store knows them) and note counts (most used first) and whether more were left out.
		/// </summary>
		public IReadOnlyList<(NoteFacetField Field, IReadOnlyList<(string Value, string Label, int Count)> Terms, bool More)> Facets { get; set; }
	}
}
