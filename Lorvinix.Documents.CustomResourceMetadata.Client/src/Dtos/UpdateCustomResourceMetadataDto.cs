/*
 * PUT body for updating one user's resource metadata. The id travels in the URL, so unlike
 * CustomResourceMetadataDto it has no id or user id. Nulls are omitted when serialized, so an
 * unset field is left out of the JSON; UpdateMetadata fills a null Tags first.
 */
using System.Collections.ObjectModel;


using Newtonsoft.Json;


namespace Lorvinix.Documents.CustomResourceMetadata.Client.Dtos
{
    public sealed class UpdateCustomResourceMetadataDto
    {
        [JsonProperty("rating", NullValueHandling = NullValueHandling.Ignore)]
        public int? Rating { get; set; }

        [JsonProperty("tags", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> Tags { get; set; }

        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty("abbrev", NullValueHandling = NullValueHandling.Ignore)]
        public string Abbreviation { get; set; }

        [JsonProperty("series", NullValueHandling = NullValueHandling.Ignore)]
        public string Series { get; set; }
    }
}
