// Stands in for Lorvinix.Sync.V3.SyncItemState (outside sync library): the sync state of a local item in a V3 repository.
namespace Lorvinix.Sync.V3
{
	public enum SyncItemState
	{
		/// <summary>
		/// The item is in sync with the server.
		/// </summary>
		Complete,

		/// <summary>
		/// The server rejected the item when it was submitted.
		/// </summary>
		SubmitError,

		/// <summary>
		/// The item could not be downloaded.
		/// </summary>
		DownloadError,

		/// <summary>
		/// The item no longer exists locally.
		/// </summary>
		ItemDoesNotExist,
	}
}
