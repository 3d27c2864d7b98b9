/*
 * Carries a notebook page query to the repository: trashed or not, page size, resume key, fields,
 * locale and optional sort.
 */
using System.Collections.Generic;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	public sealed class FindNotebooksRequest
	{
		public bool IsTrashed { get; set; }

		public int Limit { get; set; }

		public NotebookKey NextKey { get; set; }

		public ICollection<NotebookField> Fields { get; set; }

		public NotesApiLocale Locale { get; set; }

		public NotebookSort? Sort { get; set; }
	}
}
