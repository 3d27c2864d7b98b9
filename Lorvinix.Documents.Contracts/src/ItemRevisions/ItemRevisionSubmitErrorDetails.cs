/*
 * Error details for the code itemRevisionSubmitError, listing the item revisions reported as
 * missing. A null list is omitted from the JSON.
 */
namespace Lorvinix.Documents.Contracts.ItemRevisions
{
    using Newtonsoft.Json;
    using System.Collections.ObjectModel;

    public class ItemRevisionSubmitErrorDetails
    {
        public const string ErrorCode = "itemRevisionSubmitError";

        [JsonProperty("missing", NullValueHandling=NullValueHandling.Ignore)]
        public ReadOnlyCollection<ItemRevisionId> MissingItemRevisions { get; set; }
    }
}
