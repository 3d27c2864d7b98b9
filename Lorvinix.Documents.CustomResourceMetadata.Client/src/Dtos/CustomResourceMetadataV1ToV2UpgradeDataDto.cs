/*
 * One v1-to-v2 upgrade record: a resource id under key "id" and its custom series under key
 * "series", with nulls skipped.
 */
using Newtonsoft.Json;


namespace Lorvinix.Documents.CustomResourceMetadata.Client.Dtos
{
    public sealed class CustomResourceMetadataV1ToV2UpgradeDataDto
    {
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string ResourceId { get; set; }

        [JsonProperty("series", NullValueHandling = NullValueHandling.Ignore)]
        public string CustomSeries { get; set; }
    }
}
