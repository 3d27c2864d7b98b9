/*
 * Links a note id to a tag id; it declares no key.
 */
namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class NoteTagRecord
	{
		public long NoteId { get; set; }
		public int TagId { get; set; }
	}
}
