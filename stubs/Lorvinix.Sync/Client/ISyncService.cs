// Stands in for Lorvinix.Sync.Client.ISyncService (outside sync library): the server side of a SyncClient: uploads items and downloads the items changed since a milestone.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lorvinix.Sync.Client
{
	public interface ISyncService
	{
		/// <summary>
		/// The name of the service (e.g. "Preferences").
		/// </summary>
		string ServiceName { get; }

		/// <summary>
		/// Uploads items; each item's RevisionNumber is the server revision it was based on (null for a new item).
		/// </summary>
		Task<SyncUploadResult> UploadItemsAsync(IReadOnlyList<SyncItem> items, CancellationToken cancellationToken);

		/// <summary>
		/// Downloads the items changed since the milestone (all items if it is null).
		/// </summary>
		Task<SyncDownloadResult> DownloadItemsAsync(string milestone, CancellationToken cancellationToken);
	}
}
