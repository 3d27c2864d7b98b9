/*
 * Request body for creating clippings items: the client ids and the item revisions to create, each
 * left out of the JSON when null.
 */
using Lorvinix.Sync.Server;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
	public sealed class CreateClippingsItemsRequest
	{
		[JsonProperty("clientIds", NullValueHandling = NullValueHandling.Ignore)]
		public SyncClientIds ClientIds{ get; set; }

		/// <summary>
		/// The items to create on the server.
		/// </summary>
		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public System.Collections.Generic.IEnumerable<ClippingsItemRevisionData> Items{ get; set; }
	}
}
