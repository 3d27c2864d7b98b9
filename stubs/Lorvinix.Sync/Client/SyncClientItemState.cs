// Stands in for Lorvinix.Sync.Client.SyncClientItemState (outside sync library): the sync state of an item in a client repository (stored as an integer).
namespace Lorvinix.Sync.Client
{
	public enum SyncClientItemState
	{
		/// <summary>
		/// The item is the same as on the server.
		/// </summary>
		Synced = 0,

		/// <summary>
		/// The item changed locally and must be uploaded.
		/// </summary>
		Modified = 1,

		/// <summary>
		/// The local copy is damaged; the server's copy must be downloaded again.
		/// </summary>
		Faulted = 2,
	}
}
