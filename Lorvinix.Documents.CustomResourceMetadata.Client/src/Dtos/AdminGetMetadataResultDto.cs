/*
 * Admin metadata query result: a milestone string alongside the matching per-user metadata items,
 * under lower-case JSON keys, with null values skipped.
 */
using System.Collections.ObjectModel;


using Newtonsoft.Json;


namespace Lorvinix.Documents.CustomResourceMetadata.Client.Dtos
{
    public sealed class AdminGetMetadataResultDto
    {
        [JsonProperty("milestone", NullValueHandling = NullValueHandling.Ignore)]
        public string Milestone { get; set; }

        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<CustomResourceMetadataDto> Items { get; set; }
    }
}
