/*
 * Table row keyed by note id, carrying an integer count.
 */
using System.ComponentModel.DataAnnotations;

namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class NeedsAnchorUpdateNoteRecord
	{
		[Key]
		public long NoteId { get; set; }
		public int RefCount { get; set; }
	}
}
