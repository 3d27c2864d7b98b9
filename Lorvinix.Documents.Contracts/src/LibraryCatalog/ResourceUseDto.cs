/*
 * Records one use of a resource as its id and an optional date; null values are written rather
 * than omitted.
 */
using System;
using Libronix.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.LibraryCatalog
{
    public class ResourceUseDto
    {
        [JsonProperty("resourceId")]
        public string ResourceId { get; set; }

        [JsonProperty("date")]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset? Date { get; set; }
    }
}
