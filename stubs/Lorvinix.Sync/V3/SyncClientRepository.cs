// Stands in for Lorvinix.Sync.V3.SyncClientRepository (outside sync library): the local store a V3 sync client
// syncs. The public members are what SyncV3Client calls; each hands on to a protected *Core member the store
// implements.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Lorvinix.Sync.V3
{
	/// <summary>
	/// The local item store of a V3 sync client.
	/// </summary>
	public abstract class SyncClientRepository
	{
		/// <summary>
		/// The local items to submit: the changed ones, and those the server rejected if includeErrorItems is true.
		/// </summary>
		public ReadOnlyCollection<SyncItem> GatherItemsToSubmit(bool includeErrorItems) => GatherItemsToSubmitCore(includeErrorItems).ToList().AsReadOnly();

		/// <summary>
		/// The ids of items that could not be downloaded.
		/// </summary>
		public ReadOnlyCollection<string> GetDownloadErrorItemIds() => GetDownloadErrorItemIdsCore();

		/// <summary>
		/// The local items with the given ids (those that exist).
		/// </summary>
		public ReadOnlyCollection<SyncItem> GetRequestedItems(IEnumerable<string> syncIds) => GetRequestedItemsCore(syncIds);

		public void SetItemsAsSubmitError(IEnumerable<string> syncIds, string uploadId) => SetItemsAsSubmitErrorCore(syncIds, uploadId);

		/// <summary>
		/// Marks the items synced after the given epoch (all items if null) as changed, so that they are submitted again.
		/// </summary>
		public void SetItemsAsModifiedAfterEpoch(int? epoch) => SetItemsAsModifiedAfterEpochCore(epoch);

		public bool HasItemsWithState(SyncItemState state) => HasItemsWithStateCore(state);

		/// <summary>
		/// Stores a downloaded item, unless the given existing local item already has its version and content.
		/// </summary>
		public void IntegrateItem(SyncItem item, SyncItem existing)
		{
			if (item == null)
				throw new ArgumentNullException(nameof(item));
			if (existing != null && existing.Version == item.Version && existing.IsContentEquivalentTo(item))
				return;
			IntegrateItemCore(item, null);
		}

		/// <summary>
		/// Stores downloaded items.
		/// </summary>
		public void IntegrateItems(IEnumerable<SyncItem> items) => IntegrateItems(items, null);

		/// <summary>
		/// Stores items that came back for an upload (e.g. the server's merge of a conflict).
		/// </summary>
		public void IntegrateItems(IEnumerable<SyncItem> items, string uploadId)
		{
			var list = items.ToList();
			if (list.Count == 1)
				IntegrateItemCore(list[0], uploadId);
			else if (list.Count != 0)
				IntegrateItemsCore(list, uploadId);
		}

		/// <summary>
		/// Records the sync id and version the server gave a newly created item.
		/// </summary>
		public void SetSyncIdForItem(long internalId, string syncId, long version) => SetSyncIdForItemCore(internalId, syncId, version);

		/// <summary>
		/// Records that the server accepted an item with the given version.
		/// </summary>
		public SyncItemState SetItemAsSynced(string syncId, long version, int epoch, string uploadId) => SetItemAsSyncedCore(syncId, version, epoch, uploadId);

		/// <summary>
		/// Remembers which items went with an upload until its results arrive.
		/// </summary>
		public void StoreUpload(string uploadId, IEnumerable<string> syncIds, DateTimeOffset time) => StoreUploadCore(uploadId, syncIds, time);

		public void DeleteUpload(string uploadId) => DeleteUploadCore(uploadId);

		public string ServerId
		{
			get => GetServerIdCore();
			set => SetServerIdCore(value);
		}

		public string ClientId
		{
			get => GetClientIdCore();
			set => SetClientIdCore(value);
		}

		/// <summary>
		/// The milestone of the last download.
		/// </summary>
		public string Milestone
		{
			get => GetMilestoneCore();
			set => SetMilestoneCore(value);
		}

		/// <summary>
		/// The revision of the server's change event that the last download saw.
		/// </summary>
		public string ServerRevision
		{
			get => GetServerRevisionCore();
			set => SetServerRevisionCore(value);
		}

		protected abstract IEnumerable<SyncItem> GatherItemsToSubmitCore(bool includeErrorItems);

		protected abstract ReadOnlyCollection<string> GetDownloadErrorItemIdsCore();

		protected abstract ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<string> syncIds);

		protected abstract void SetItemsAsSubmitErrorCore(IEnumerable<string> syncIds, string uploadId);

		protected abstract void SetItemsAsModifiedAfterEpochCore(int? epoch);

		protected abstract bool HasItemsWithStateCore(SyncItemState state);

		protected abstract void IntegrateItemCore(SyncItem item, string uploadId);

		protected abstract void IntegrateItemsCore(IEnumerable<SyncItem> items, string uploadId);

		protected abstract void SetSyncIdForItemCore(long internalId, string syncId, long version);

		protected abstract SyncItemState SetItemAsSyncedCore(string syncId, long version, int epoch, string uploadId);

		protected abstract void StoreUploadCore(string uploadId, IEnumerable<string> syncIds, DateTimeOffset time);

		protected abstract void DeleteUploadCore(string uploadId);

		/// <summary>
		/// The ids of the stored uploads, only those older than the given time if it is not null (Torbevex.FacilitySync.LorvinixSync's repository
		/// overrides it; this engine does not ask).
		/// </summary>
		protected abstract ReadOnlyCollection<string> GetUploadsCore(DateTimeOffset? olderThan);

		protected abstract string GetServerIdCore();

		protected abstract void SetServerIdCore(string serverId);

		protected abstract string GetClientIdCore();

		protected abstract void SetClientIdCore(string clientId);

		protected abstract string GetMilestoneCore();

		protected abstract void SetMilestoneCore(string milestone);

		protected abstract string GetServerRevisionCore();

		protected abstract void SetServerRevisionCore(string serverRevision);
	}
}
