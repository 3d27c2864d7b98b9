/*
 * Body of the admin batch POST: the resource ids to look up, serialized as JSON.
 */
using System.Collections.ObjectModel;

using Newtonsoft.Json;

namespace Lorvinix.Documents.CustomResourceMetadata.Client.Dtos
{
    public sealed class AdminGetCommunityMetadataBatchRequest
    {
        public ReadOnlyCollection<string> ResourceIds { get; set; }
    }
}
