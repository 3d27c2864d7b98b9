/*
 * The result of fetching one note, with a flag for when it is missing.
 */
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	public sealed class GetNoteResponse
	{
		public bool IsNoteMissing { get; set; }

		public long NoteId { get; set; }

		public NoteDto Note { get; set; }
	}
}
