/*
 * Holds only a notebook id; the type declares no key.
 */
namespace Torbevex.NotesApi.ClientCore.Data
{
	public sealed class SyncingNotebookRecord
	{
		public long NotebookId { get; set; }
	}
}
