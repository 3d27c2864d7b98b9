namespace Lorvinix.Documents.Contracts.Highlighting.V3
{
    using Newtonsoft.Json;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Milestone and IsPartial are omitted from the JSON when null or false.
    /// </summary>
    public sealed class HighlightingUpgradeData
    {
        [JsonProperty("milestone", DefaultValueHandling=DefaultValueHandling.Ignore)]
        public string Milestone { get; set; }

        [JsonProperty("items", NullValueHandling=NullValueHandling.Ignore)]
        public ReadOnlyCollection<HighlightingStylesUpgradeData> Items { get; set; }

        [JsonProperty("partial", DefaultValueHandling=DefaultValueHandling.Ignore)]
        public bool IsPartial { get; set; }
    }
}
