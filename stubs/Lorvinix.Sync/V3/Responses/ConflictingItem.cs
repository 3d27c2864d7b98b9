// Stands in for Lorvinix.Sync.V3.Responses.ConflictingItem (outside sync library): an uploaded item that conflicted with a newer server version; Recommended is the server's merge.
namespace Lorvinix.Sync.V3.Responses
{
	public sealed class ConflictingItem
	{
		public string Id { get; set; }

		public SyncItem Conflict { get; set; }

		public SyncItem Original { get; set; }

		public SyncItem Recommended { get; set; }

		public SyncItem Submitted { get; set; }
	}
}
