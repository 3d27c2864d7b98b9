// Stands in for Lorvinix.Sync.Client.SyncResult (outside sync library): the outcome of a sync.
namespace Lorvinix.Sync.Client
{
	public enum SyncResult
	{
		Success,

		Error,

		Canceled,
	}
}
