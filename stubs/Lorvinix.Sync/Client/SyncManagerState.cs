// Stands in for Lorvinix.Sync.Client.SyncManagerState (outside sync library): the life cycle of a SyncManager.
namespace Lorvinix.Sync.Client
{
	public enum SyncManagerState
	{
		NotStarted,

		Started,

		Stopped,
	}
}
