/*
 * Requests specific item revisions by id and revision, along with the client ids; a null list or
 * null client ids are omitted from the JSON.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ItemRevisions
{
    public sealed class GetItemRevisionsRequest
    {
        [JsonProperty("clientIds", NullValueHandling = NullValueHandling.Ignore)]
        public SyncClientIds ClientIds { get; set; }

        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<ItemRevisionId> Items { get; set; }

        /// <summary>
        /// AllowPartial is written only when true, because DefaultValue(false) together with
        /// DefaultValueHandling.Ignore drops the default value.
        /// </summary>
        [JsonProperty("allowPartial", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool AllowPartial { get; set; }
    }
}
