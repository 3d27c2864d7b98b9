/*
 * Carries a batch of visual filters for a milestone, along with a flag marking the batch as
 * partial; the milestone and partial values are always written to JSON.
 */
#region Usings

using System.Collections.ObjectModel;
using Newtonsoft.Json;

#endregion

namespace Lorvinix.Documents.Contracts.VisualFilters
{
    public sealed class VisualFilterUpgradeData
    {
        [JsonProperty("milestone", DefaultValueHandling = DefaultValueHandling.Include)]
        public string Milestone { get; set; }

        [JsonProperty("partial", DefaultValueHandling = DefaultValueHandling.Include)]
        public bool IsPartial { get; set; }

        public ReadOnlyCollection<VisualFilterSyncItem> VisualFilters { get; set; }
    }
}
