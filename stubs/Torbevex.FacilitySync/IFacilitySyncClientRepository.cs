// Stands in for Torbevex.FacilitySync's client repository interfaces (outside library): the local store a sync client reads and writes (Torbevex.NotesApi.ClientData implements them, Torbevex.FacilitySync.LorvinixSync calls them).
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torbevex.FacilitySync
{
	/// <summary>
	/// The local store of sync items of type <typeparamref name="T"/>.
	/// </summary>
	public interface IFacilitySyncClientRepository<T>
		where T : IFacilitySyncItemDto
	{
		string ShortName { get; }

		int ApiSchema { get; }

		event EventHandler<FacilitySyncItemChangeEventArgs> ItemChanged;

		bool IsValidSyncId(string syncId);

		string GetParentItemId(string childItemId);

		Task<IReadOnlyDictionary<string, T>> GetNeededSyncItemsAsync(CancellationToken cancellationToken);

		Task UpdateNeededSyncItemsAsync(IReadOnlyDictionary<string, T> syncItems, CancellationToken cancellationToken);

		Task<IReadOnlyList<T>> GatherItemsToSubmitAsync(bool includeErrorItems, CancellationToken cancellationToken);

		Task<IReadOnlyList<string>> GetItemIdsWithDownloadErrorAsync(CancellationToken cancellationToken);

		Task<IReadOnlyList<T>> GetRequestedItemsAsync(IEnumerable<string> syncIds, CancellationToken cancellationToken);

		Task MarkItemsAsSubmitErrorAsync(IEnumerable<string> syncIds, string uploadId, CancellationToken cancellationToken);

		Task MarkItemsAsModifiedAfterEpochAsync(int? epoch, CancellationToken cancellationToken);

		Task<bool> HasItemsWithSubmitErrorAsync(CancellationToken cancellationToken);

		Task IntegrateItemAsync(T syncItem, string conflictUploadId, CancellationToken cancellationToken);

		Task<bool> TryMarkItemAsSyncedAsync(string syncId, long revisionNumber, int epoch, string successUploadId, CancellationToken cancellationToken);

		Task SyncFinishedAsync(CancellationToken cancellationToken);

		Task StoreUploadAsync(string uploadId, IEnumerable<string> syncIds, DateTime utcDateTime, CancellationToken cancellationToken);

		Task DeleteUploadAsync(string uploadId, CancellationToken cancellationToken);

		Task<IReadOnlyList<string>> GetUploadIdsAsync(DateTime? olderThanUtcDateTime, CancellationToken cancellationToken);

		Task<string> GetPropertyAsync(FacilitySyncClientProperty property, CancellationToken cancellationToken);

		Task SetPropertyAsync(FacilitySyncClientProperty property, string value, CancellationToken cancellationToken);
	}

	/// <summary>
	/// A repository that also integrates items in batches and tells which requested items it has.
	/// </summary>
	public interface IFacilitySyncClientRepository2<T> : IFacilitySyncClientRepository<T>
		where T : IFacilitySyncItemDto
	{
		Task<IReadOnlyList<string>> HasRequestedItemsAsync(IEnumerable<string> syncIds, CancellationToken cancellationToken);

		Task IntegrateItemsAsync(IEnumerable<T> syncItems, string conflictUploadId, CancellationToken cancellationToken);
	}

	/// <summary>
	/// A repository that also tells whether any item failed to download.
	/// </summary>
	public interface IFacilitySyncClientRepository3<T> : IFacilitySyncClientRepository2<T>
		where T : IFacilitySyncItemDto
	{
		Task<bool> HasItemsWithDownloadErrorAsync(CancellationToken cancellationToken);
	}
}
