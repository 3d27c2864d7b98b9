/*
 * Carries a batch of item revision payloads, of a type the caller chooses, together with the
 * client ids; either property is left out of the JSON when null.
 */
using System.Collections.Generic;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ItemRevisions
{
    public sealed class CreateItemRevisionsRequest<TItemRevisionData>
    {
        [JsonProperty("clientIds", NullValueHandling = NullValueHandling.Ignore)]
        public SyncClientIds ClientIds { get; set; }

        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<TItemRevisionData> Items { get; set; }
    }
}
