/*
 * Wraps a list of resource uses; a null Uses list is still written, as JSON null.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.LibraryCatalog
{
    public class ListResourceUsesResult
    {
        [JsonProperty("uses")]
        public ReadOnlyCollection<ResourceUseDto> Uses { get; set; }
    }
}
