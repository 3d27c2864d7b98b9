/*
 * Error details under the code notesSubmitError that list item revisions, each written as id and
 * rev only; the list is omitted when null.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V4
{
	public sealed class NotesSubmitErrorDetails
	{
		public const string ErrorCode = "notesSubmitError";

		[JsonProperty("missing", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<NotesItemRevisionId> MissingNotesItemRevisions { get; set; }
	}
}
