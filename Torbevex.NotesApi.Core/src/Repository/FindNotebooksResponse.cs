/*
 * One page of notebooks, with the key where the next page resumes.
 */
using System.Collections.Generic;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	public sealed class FindNotebooksResponse
	{
		public IReadOnlyList<NotebookDto> Notebooks { get; set; }

		public NotebookKey NextKey { get; set; }

		public bool Partial { get; set; }
	}
}
