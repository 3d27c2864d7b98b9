using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
	/// <summary>
	/// Error payload returned when a submitted Clippings document refers to item revisions the
	/// server does not yet have.
	/// </summary>
	public sealed class ClippingsSubmitErrorDetails
	{
		/// <summary>
		/// Error code string that identifies this error; it must match the server's value.
		/// </summary>
		public const string ErrorCode = "clippingsSubmitError";

		/// <summary>
		/// The list of Clippings items that should be included in the Clippings document being submitted.
		/// End result should be that the Clippings document includes all the Clippings items listed.
		/// </summary>
		[JsonProperty("missing", NullValueHandling = NullValueHandling.Ignore)]
		public ReadOnlyCollection<ClippingsItemRevisionId> MissingClippingsItemRevisions{ get; set; }
	}
}
