// Stands in for Lorvinix.Sync.V3.Responses.SyncItemResponse (outside sync library): one downloaded item.
namespace Lorvinix.Sync.V3.Responses
{
	public sealed class SyncItemResponse : DocumentResponse
	{
		public SyncItem OK { get; set; }
	}
}
