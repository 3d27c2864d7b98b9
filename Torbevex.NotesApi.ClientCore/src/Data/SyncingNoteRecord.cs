/*
 * Holds only a note id; the type declares no key.
 */
namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class SyncingNoteRecord
	{
		public long NoteId { get; set; }
	}
}
