/*
 * Returns the fetched item revisions, typed by the caller's data type; a null list is omitted from
 * the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ItemRevisions
{
    public sealed class GetItemRevisionsResult<TItemRevisionData>
    {
        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<TItemRevisionData> Items { get; set; }
    }
}
