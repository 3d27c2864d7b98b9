/*
 * One user's metadata for one resource: the id under the JSON key "id", the owner, an optional
 * rating, tags, and a custom title, abbreviation and series. Rating is int?, so an unrated
 * resource stays null rather than 0, and nulls are skipped when reading and writing.
 */
using System.Collections.ObjectModel;


using Newtonsoft.Json;


namespace Lorvinix.Documents.CustomResourceMetadata.Client.Dtos
{
    public sealed class CustomResourceMetadataDto
    {
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string ResourceId { get; set; }

        [JsonProperty("userId", NullValueHandling = NullValueHandling.Ignore)]
        public string UserId { get; set; }

        [JsonProperty("rating", NullValueHandling = NullValueHandling.Ignore)]
        public int? Rating { get; set; }

        [JsonProperty("tags", NullValueHandling = NullValueHandling.Ignore)]
        public ReadOnlyCollection<string> Tags { get; set; }

        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        /// <summary>
        /// The JSON key here is the short form "abbrev".
        /// </summary>
        [JsonProperty("abbrev", NullValueHandling = NullValueHandling.Ignore)]
        public string Abbreviation { get; set; }

        [JsonProperty("series", NullValueHandling = NullValueHandling.Ignore)]
        public string Series { get; set; }
    }
}
