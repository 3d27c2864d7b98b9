// Stands in for Lorvinix.Sync.Client.SyncPurpose (outside sync library): why a sync runs; it decides which of upload and download the sync does.
namespace Lorvinix.Sync.Client
{
	public enum SyncPurpose
	{
		/// <summary>
		/// Upload local changes, then download the server's changes.
		/// </summary>
		Normal,

		/// <summary>
		/// Local changes are waiting: upload them (and collect the results of the upload).
		/// </summary>
		Upload,

		/// <summary>
		/// Download the server's changes only.
		/// </summary>
		Download,

		/// <summary>
		/// A full sync that also submits again the items the server rejected before (e.g. at start-up).
		/// </summary>
		Migration,
	}
}
