/*
 * Holds several resource ids that share one optional date; both properties are written even when
 * null.
 */
using System;
using Libronix.Utility.Json.Converters;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.LibraryCatalog
{
    public sealed class ResourceUsesDto
    {
        [JsonProperty("resourceIds")]
        public string[] ResourceIds { get; set; }

        [JsonProperty("date")]
        [JsonConverter(typeof(IsoDateTimeOffsetJsonConverter))]
        public DateTimeOffset? Date { get; set; }
    }
}
