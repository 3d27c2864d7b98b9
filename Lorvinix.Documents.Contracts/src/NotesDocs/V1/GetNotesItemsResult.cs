using Newtonsoft.Json;
using System.Collections.Generic;

namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
    /// <summary>
    /// A result from notesdocs/v1/getnotesitems.
    /// </summary>
    public class GetNotesItemsResult
    {
        /// <summary>
        /// The notes item revisions.
        /// </summary>
        /// <remarks>
        /// There may be fewer items in this collection than in the request, and the items may be in
        /// a different order.
        /// </remarks>
        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<NotesItemRevisionData> Items { get; set; }
    }
}
