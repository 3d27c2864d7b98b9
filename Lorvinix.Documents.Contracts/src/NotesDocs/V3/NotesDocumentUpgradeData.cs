using System;
using System.Collections.ObjectModel;
using Libronix.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
    /// <summary>
    /// Data describing item IDs and revision that should be upgraded to V3.
    /// </summary>
    public sealed class NotesDocumentUpgradeData
    {
        /// <summary>
        /// Document ID.
        /// </summary>
        [JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Ignore)]
        [JsonConverter(typeof(GuidLowerNoDashJsonConverter))]
        public Guid Id { get; set; }

        /// <summary>
        /// Document revision.
        /// </summary>
        [JsonProperty("rev")]
        public long Revision { get; set; }

        /// <summary>
        /// Items to upgrade.
        /// </summary>
        [JsonProperty("upgradeItems", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<NotesItemRevisionId> UpgradeItems { get; set; }
    }
}
