// Stands in for Torbevex.FacilitySync's FacilitySyncClientInfo (outside library): who is syncing (server ID, client ID, schema).
namespace Torbevex.FacilitySync
{
	/// <summary>
	/// The server ID, client ID and schema sent with each sync request.
	/// </summary>
	public sealed class FacilitySyncClientInfo
	{
		public FacilitySyncClientInfo(string clientId, int schema)
			: this(null, clientId, schema)
		{
		}

		public FacilitySyncClientInfo(string serverId, string clientId, int schema)
		{
			ServerId = serverId;
			ClientId = clientId;
			Schema = schema;
		}

		public string ServerId { get; }

		public string ClientId { get; }

		public int Schema { get; }
	}
}
