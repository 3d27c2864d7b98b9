// Stands in for Lorvinix.Sync.V3.SyncStatus (outside sync library): the outcome of a step of a V3 sync.
namespace Lorvinix.Sync.V3
{
	public enum SyncStatus
	{
		/// <summary>
		/// The step succeeded.
		/// </summary>
		Success,

		/// <summary>
		/// The step failed; the sync stops.
		/// </summary>
		Error,

		/// <summary>
		/// The items to send or receive were not valid.
		/// </summary>
		InvalidChangeSet,

		/// <summary>
		/// The changes could not be applied (or the sync was cancelled).
		/// </summary>
		FailedToApply,

		/// <summary>
		/// A failure on the client that may go away if the sync is tried again.
		/// </summary>
		TransientClientError,
	}
}
