// Stands in for Lorvinix.Sync.V3.Responses.PreviousServerId (outside sync library): a server id the server had before; items synced up to its Epoch are still known to the server.
namespace Lorvinix.Sync.V3.Responses
{
	public sealed class PreviousServerId
	{
		public string ServerId { get; set; }

		public int Epoch { get; set; }
	}
}
