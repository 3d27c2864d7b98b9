using Lorvinix.Sync.Server;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;

namespace Lorvinix.Documents.Contracts.NotesDocs.V1
{
    /// <summary>
    /// A request to notesdocs/v1/getnotesitems.
    /// </summary>
    public class GetNotesItemsRequest
    {
        /// <summary>
        /// The client IDs associated with this sync session.
        /// </summary>
        [JsonProperty(PropertyName = "clientIds", NullValueHandling = NullValueHandling.Ignore)]
        public SyncClientIds ClientIds { get; set; }

        /// <summary>
        /// The revisions to fetch from the service.
        /// </summary>
        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<NotesItemRevisionId> Items { get; set; }

        /// <summary>
        /// Whether the server is permitted to return partial revisions.
        /// </summary>
        [JsonProperty(PropertyName = "allowPartial", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool AllowPartial { get; set; }
    }
}
