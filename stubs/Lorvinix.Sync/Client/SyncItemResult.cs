// Stands in for Lorvinix.Sync.Client.SyncItemResult (outside sync library): what the server did with one uploaded item: accepted it with a new revision, found a conflict with its own newer copy, or rejected it.
namespace Lorvinix.Sync.Client
{
	public sealed class SyncItemResult
	{
		public string Id { get; set; }

		/// <summary>
		/// The new revision of an accepted item.
		/// </summary>
		public long? RevisionNumber { get; set; }

		/// <summary>
		/// The server's copy when the uploaded item was based on an older revision.
		/// </summary>
		public SyncItem Conflict { get; set; }

		/// <summary>
		/// Why the item was rejected.
		/// </summary>
		public string Error { get; set; }
	}
}
