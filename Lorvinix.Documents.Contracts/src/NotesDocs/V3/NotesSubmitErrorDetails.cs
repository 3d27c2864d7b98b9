using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
    /// <summary>
    /// Machine readable information about a notes submit error.
    /// </summary>
    public sealed class NotesSubmitErrorDetails
    {
        /// <summary>
        /// Error code for the exception.
        /// </summary>
        public const string ErrorCode = "notesSubmitError";

        /// <summary>
        /// Notes item IDs + revisions that the client purported to not know.
        /// </summary>
        [JsonProperty("missing", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<NotesItemRevisionId> MissingNotesItemRevisions { get; set; }
    }
}
