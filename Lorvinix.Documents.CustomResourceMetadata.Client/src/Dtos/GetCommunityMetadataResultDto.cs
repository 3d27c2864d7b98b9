/*
 * Community metadata result used by both the admin community query and the latest-community
 * request: a milestone string plus the community items.
 */
using System.Collections.ObjectModel;


using Newtonsoft.Json;


namespace Lorvinix.Documents.CustomResourceMetadata.Client.Dtos
{
    public sealed class GetCommunityMetadataResultDto
    {
        [JsonProperty("milestone", NullValueHandling = NullValueHandling.Ignore)]
        public string Milestone { get; set; }

        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<CommunityMetadataDto> Items { get; set; }
    }
}
