using System;
using System.Collections.ObjectModel;
using Libronix.Utility.Json.Converters;
using Lorvinix.Documents.Contracts.Favorites;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.Favorites
{
    /// <summary>
    /// Holds a list of favorites.
    /// </summary>
    public class ListFavoritesResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListFavoritesResult"/> class.
        /// </summary>
        public ListFavoritesResult() { }

        /// <summary>
        /// The list of items.
        /// </summary>
        [JsonProperty("items", Required = Required.Default)]
        public ReadOnlyCollection<FavoritesItem> Items { get; set; }

        /// <summary>
        /// The last modified timestamp of the collection, or null.
        /// </summary>
        [JsonProperty("lastModified", Required = Required.Default)]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset? LastModifiedDate { get; set; }
    }
}
