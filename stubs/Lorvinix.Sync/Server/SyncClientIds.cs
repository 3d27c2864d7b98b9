// Stands in for Lorvinix.Sync.Server.SyncClientIds (outside sync library): the client and server ids a sync
// client sends with its item requests.
using Newtonsoft.Json;

namespace Lorvinix.Sync.Server
{
	/// <summary>
	/// Identifies a sync client (and the server it last synced with) in a request.
	/// </summary>
	public sealed class SyncClientIds
	{
		/// <summary>
		/// The ID of the client repository.
		/// </summary>
		[JsonProperty("clientId", NullValueHandling = NullValueHandling.Ignore)]
		public string ClientId { get; set; }

		/// <summary>
		/// The ID of the server the client last synced with, or null.
		/// </summary>
		[JsonProperty("serverId", NullValueHandling = NullValueHandling.Ignore)]
		public string ServerId { get; set; }
	}
}
