using System;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
    /// <summary>
    /// Data indicating which documents and notes items need to be upgraded from V2 to V3.
    /// </summary>
    public sealed class NotesUpgradeData
    {
        /// <summary>
        /// Milestone ID, to be passed in next call to get incremental updates since this call's results.
        /// </summary>
        [JsonProperty("milestone", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public long Milestone { get; set; }

        /// <summary>
        /// <c>true</c> iff the request passed non-null milestone and the entire result wouldn't fit
        /// into the allotted space.  Partial results are a list of items ordered by 
        /// recency, most recent first.
        /// </summary>
        [JsonProperty("partial", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public Boolean IsPartial { get; set; }

        /// <summary>
        /// Documents that need to be upgraded.
        /// </summary>
        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<NotesDocumentUpgradeData> Items { get; set; }
    }
}
