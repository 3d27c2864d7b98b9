/*
 * One listing of per-user metadata: the returned resources plus a total count read from the
 * "total" key, which stays 0 when absent.
 */
using System.Collections.ObjectModel;


using Newtonsoft.Json;


namespace Lorvinix.Documents.CustomResourceMetadata.Client.Dtos
{
    public sealed class CustomResourceMetadataListDto
    {
        [JsonProperty("resources", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<CustomResourceMetadataDto> Resources { get; set; }

        [JsonProperty("total", NullValueHandling = NullValueHandling.Ignore)]
        public int TotalCount { get; set; }
    }
}
