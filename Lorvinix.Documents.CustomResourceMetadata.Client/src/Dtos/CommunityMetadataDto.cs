/*
 * Community view of one resource: its id, an aggregate rating and the tag counts, under lower-case
 * JSON keys. Null values are skipped, so any part missing from the reply stays null.
 */
using System.Collections.ObjectModel;

using Newtonsoft.Json;

namespace Lorvinix.Documents.CustomResourceMetadata.Client.Dtos
{
    public sealed class CommunityMetadataDto
    {
        [JsonProperty("resourceId", NullValueHandling = NullValueHandling.Ignore)]
        public string ResourceId { get; set; }

        [JsonProperty("rating", NullValueHandling = NullValueHandling.Ignore)]
        public CommunityRatingDto Rating { get; set; }

        [JsonProperty("tags", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<CommunityTagDto> Tags { get; set; }
    }
}
