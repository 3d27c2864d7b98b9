using Lorvinix.Sync.Server;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
    /// <summary>
    /// A request to notesdocs/v1/createnotesitems.
    /// </summary>
    public class CreateNotesItemsRequest
    {
        /// <summary>
        /// The client IDs associated with this sync session.
        /// </summary>
        [JsonProperty(PropertyName = "clientIds", NullValueHandling = NullValueHandling.Ignore)]
        public SyncClientIds ClientIds { get; set; }

        /// <summary>
        /// The items to create in the service.
        /// </summary>
        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<NotesItemRevisionData> Items { get; set; }
    }
}
