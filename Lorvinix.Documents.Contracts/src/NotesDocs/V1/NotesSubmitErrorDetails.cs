/*
 * Error details for a failed notes submit, identified by ErrorCode and listing any missing
 * revisions; a null list is omitted from the JSON.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
    public sealed class NotesSubmitErrorDetails
    {
        public const string ErrorCode = "notesSubmitError";

        [JsonProperty("missing", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<NotesItemRevisionId> MissingNotesItemRevisions { get; set; }
    }
}
