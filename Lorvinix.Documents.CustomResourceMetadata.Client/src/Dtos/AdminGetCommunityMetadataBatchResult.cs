/*
 * Body of the admin batch reply: the community metadata for the requested ids, held in Items.
 */
using System.Collections.ObjectModel;


using Newtonsoft.Json;


namespace Lorvinix.Documents.CustomResourceMetadata.Client.Dtos
{
    public sealed class AdminGetCommunityMetadataBatchResult
    {
        public ReadOnlyCollection<CommunityMetadataDto> Items { get; set; }
    }
}
