using System.Collections.Generic;
using System.ComponentModel;
using Lorvinix.Sync.Server;
using Newtonsoft.Json;

namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
	/// <summary>
	/// Body of the POST to "items/get".
	/// </summary>
	public sealed class GetClippingsItemsRequest
	{
		[JsonProperty("clientIds", NullValueHandling = NullValueHandling.Ignore)]
		public SyncClientIds ClientIds{ get; set; }

		/// <summary>
		/// Clippings items requested.
		/// </summary>
		[JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
		public IEnumerable<ClippingsItemRevisionId> Items{ get; set; }

		/// <summary>
		/// When true, allows the server to omit one or more items in response to error conditions, such as missing, deleted, or inaccessible items.
		/// When false, the server returns an error if it encounters an error.
		/// Missing, deleted, or inaccessible items are not returned to the client.
		/// </summary>
		[JsonProperty("allowPartial", DefaultValueHandling = DefaultValueHandling.Ignore)]
		[DefaultValue(false)]
		public bool AllowPartial{ get; set; }
	}
}
