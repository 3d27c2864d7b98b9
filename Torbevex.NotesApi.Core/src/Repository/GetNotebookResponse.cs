/*
 * The result of fetching one notebook, with a flag for when it is missing.
 */
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	public sealed class GetNotebookResponse
	{
		public bool IsNotebookMissing { get; set; }

		public long NotebookId { get; set; }

		public NotebookDto Notebook { get; set; }
	}
}
