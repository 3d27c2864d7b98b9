using System.Collections.Generic;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	public sealed class GetNotesMarkupResponse
	{
		/// <summary>
		/// Each markup: where it is, which note, and whether the note's range starts before or ends after the requested range.
		/// </summary>
		public List<(int Offset, int Length, string ExternalId, bool StartsBefore, bool EndsAfter)> Markups { get; set; }

		public IReadOnlyList<NoteDto> Notes { get; set; }

		public int? Next { get; set; }

		public bool Partial { get; set; }
	}
}
