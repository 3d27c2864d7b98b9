/*
 * Result of the upgrade-data request: the upgrade records and a milestone string, both keyed in
 * lower case and left null when absent from the reply.
 */
using System.Collections.ObjectModel;


using Newtonsoft.Json;


namespace Lorvinix.Documents.CustomResourceMetadata.Client.Dtos
{
    public sealed class CustomResourceMetadataV1ToV2UpgradeDataListDto
    {
        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<CustomResourceMetadataV1ToV2UpgradeDataDto> Items { get; set; }

        [JsonProperty("milestone", NullValueHandling = NullValueHandling.Ignore)]
        public string Milestone { get; set; }
    }
}
