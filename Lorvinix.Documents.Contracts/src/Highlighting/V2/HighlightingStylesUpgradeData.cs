/*
 * One style's upgrade record: its string id, a revision number, an optional label template and
 * extra JSON. Null members are omitted from the JSON, while rev is a long and is always written,
 * even when 0.
 */
namespace Lorvinix.Documents.Contracts.Highlighting.V2
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public sealed class HighlightingStylesUpgradeData
    {
        [JsonProperty("extra", NullValueHandling=NullValueHandling.Ignore)]
        public JObject Extra { get; set; }

        [JsonProperty("id", NullValueHandling=NullValueHandling.Ignore)]
        public string Id { get; set; }

        [JsonProperty("label", NullValueHandling=NullValueHandling.Ignore)]
        public LabelTemplateData LabelTemplate { get; set; }

        [JsonProperty("rev")]
        public long Revision { get; set; }
    }
}
