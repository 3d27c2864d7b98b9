/*
 * Aggregate rating: a double value and the number of ratings behind it. Both are non-nullable, so
 * missing keys leave 0.
 */
using Newtonsoft.Json;


namespace Lorvinix.Documents.CustomResourceMetadata.Client.Dtos
{
    public sealed class CommunityRatingDto
    {
        [JsonProperty("value", NullValueHandling = NullValueHandling.Ignore)]
        public double Value { get; set; }

        [JsonProperty("count", NullValueHandling = NullValueHandling.Ignore)]
        public int Count { get; set; }
    }
}
