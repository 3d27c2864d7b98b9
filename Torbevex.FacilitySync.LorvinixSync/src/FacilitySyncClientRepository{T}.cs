/*
 * Adapts an asynchronous IFacilitySyncClientRepository<T> to the synchronous SyncClientRepository
 * base that Lorvinix.Sync drives. It blocks on each async call with CancellationToken.None. DTOs
 * read from the repository are wrapped through FacilitySyncItem.Create<T>, and items handed back
 * for integration are unwrapped to their Dto. Optional abilities are found by casting the wrapped
 * repository to IFacilitySyncClientRepository2<T> for batch integration or
 * IFacilitySyncClientRepository3<T> for download-error queries, with fallbacks when the cast
 * fails. Server id, client id, milestone and server revision are stored as named properties
 * through one shared get/set pair.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Libronix.Utility;
using Lorvinix.Sync.V3;

namespace Torbevex.FacilitySync.LorvinixSync
{
	/// <summary>
	/// Every override forwards to m_repository and waits on the returned task, so each Core call
	/// has finished its repository work before it returns to the sync engine.
	/// </summary>
	internal sealed class FacilitySyncClientRepository<T> : SyncClientRepository
		where T : IFacilitySyncItemDto
	{
		public FacilitySyncClientRepository(IFacilitySyncClientRepository<T> repository)
		{
			m_repository = repository;
		}

		/// <summary>
		/// ToReadOnlyCollection materializes the projection here, so each DTO is wrapped once and
		/// the caller gets a fixed list rather than a lazy query.
		/// </summary>
		protected override IEnumerable<SyncItem> GatherItemsToSubmitCore(bool includeErrorItems)
		{
			return m_repository.GatherItemsToSubmitAsync(includeErrorItems, CancellationToken.None)
				.GetAwaiter().GetResult()
				.Select<T, SyncItem>(dto => FacilitySyncItem.Create<T>(dto))
				.ToReadOnlyCollection();
		}

		protected override ReadOnlyCollection<string> GetDownloadErrorItemIdsCore()
		{
			return m_repository.GetItemIdsWithDownloadErrorAsync(CancellationToken.None).GetAwaiter().GetResult().ToReadOnlyCollection();
		}

		protected override ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<string> syncIds)
		{
			return m_repository.GetRequestedItemsAsync(syncIds, CancellationToken.None)
				.GetAwaiter().GetResult()
				.Select<T, SyncItem>(dto => FacilitySyncItem.Create<T>(dto))
				.ToReadOnlyCollection();
		}

		protected override void SetItemsAsSubmitErrorCore(IEnumerable<string> syncIds, string uploadId)
		{
			// The ids are copied to a list so the empty case can be checked; with no ids the
			// repository is not called at all.
			var syncIdList = syncIds.ToList();
			if (syncIdList.Count != 0)
				m_repository.MarkItemsAsSubmitErrorAsync(syncIdList, uploadId, CancellationToken.None).GetAwaiter().GetResult();
		}

		protected override void SetItemsAsModifiedAfterEpochCore(int? epoch) =>
			m_repository.MarkItemsAsModifiedAfterEpochAsync(epoch, CancellationToken.None).GetAwaiter().GetResult();

		protected override bool HasItemsWithStateCore(SyncItemState state)
		{
			// Only two states can be answered. DownloadError returns false when the repository
			// does not implement IFacilitySyncClientRepository3<T>, and any other state throws
			// ArgumentOutOfRangeException.
			if (state == SyncItemState.SubmitError)
				return m_repository.HasItemsWithSubmitErrorAsync(CancellationToken.None).GetAwaiter().GetResult();
			if (state == SyncItemState.DownloadError)
			{
				var repository = m_repository as IFacilitySyncClientRepository3<T>;
				return repository != null && repository.HasItemsWithDownloadErrorAsync(CancellationToken.None).GetAwaiter().GetResult();
			}

			throw new ArgumentOutOfRangeException(nameof(state), "Sync item state must be SubmitError or DownlaodError.");
		}

		protected override void IntegrateItemCore(SyncItem item, string uploadId)
		{
			// Only a FacilitySyncItem<T> carries the Dto the repository accepts; any other
			// SyncItem type is rejected with ArgumentException.
			var facilityItem = item as FacilitySyncItem<T>;
			if (facilityItem == null)
				throw new ArgumentException($"Unexpected sync item of type {item.GetType()}.", nameof(item));
			m_repository.IntegrateItemAsync(facilityItem.Dto, uploadId, CancellationToken.None).GetAwaiter().GetResult();
		}

		protected override void IntegrateItemsCore(IEnumerable<SyncItem> items, string uploadId)
		{
			// All items are unwrapped before any is integrated, so a wrongly typed item anywhere
			// in the sequence throws before the repository sees any of the batch.
			var dtos = new List<T>();
			foreach (var item in items)
			{
				var facilityItem = item as FacilitySyncItem<T>;
				if (facilityItem == null)
					throw new ArgumentException($"Unexpected sync item of type {item.GetType()}.", nameof(items));
				dtos.Add(facilityItem.Dto);
			}

			// A repository implementing IFacilitySyncClientRepository2<T> gets the whole batch in
			// one call; otherwise each DTO is integrated on its own, in input order, with the same
			// uploadId.
			var repositoryV2 = m_repository as IFacilitySyncClientRepository2<T>;
			if (repositoryV2 != null)
			{
				repositoryV2.IntegrateItemsAsync(dtos, uploadId, CancellationToken.None).GetAwaiter().GetResult();
				return;
			}

			foreach (var dto in dtos)
				m_repository.IntegrateItemAsync(dto, uploadId, CancellationToken.None).GetAwaiter().GetResult();
		}

		protected override void SetSyncIdForItemCore(long internalId, string syncId, long version)
		{
			throw new NotImplementedException("Not called by Lorvinix.Sync; use UpdateNeededSyncItems.");
		}

		protected override SyncItemState SetItemAsSyncedCore(string syncId, long version, int epoch, string uploadId)
		{
			// A false result means no item with this syncId existed and maps to ItemDoesNotExist;
			// true maps to Complete.
			var itemExisted = m_repository.TryMarkItemAsSyncedAsync(syncId, version, epoch, uploadId, CancellationToken.None).GetAwaiter().GetResult();
			return itemExisted ? SyncItemState.Complete : SyncItemState.ItemDoesNotExist;
		}

		/// <summary>
		/// The upload time is stored as a UTC DateTime, so the offset is dropped: for example,
		/// 10:00 +02:00 is passed as 08:00 UTC.
		/// </summary>
		protected override void StoreUploadCore(string uploadId, IEnumerable<string> syncIds, DateTimeOffset time) =>
			m_repository.StoreUploadAsync(uploadId, syncIds, time.UtcDateTime, CancellationToken.None).GetAwaiter().GetResult();

		protected override void DeleteUploadCore(string uploadId) =>
			m_repository.DeleteUploadAsync(uploadId, CancellationToken.None).GetAwaiter().GetResult();

		/// <summary>
		/// A null olderThan stays null through the ?. operator and is passed on as null.
		/// </summary>
		protected override ReadOnlyCollection<string> GetUploadsCore(DateTimeOffset? olderThan) =>
			m_repository.GetUploadIdsAsync(olderThan?.UtcDateTime, CancellationToken.None).GetAwaiter().GetResult().ToReadOnlyCollection();

		/// <summary>
		/// The four identity values share GetPropertyAsync and SetPropertyAsync, each keyed by its
		/// own FacilitySyncClientProperty member.
		/// </summary>
		protected override string GetServerIdCore()
		{
			return m_repository.GetPropertyAsync(FacilitySyncClientProperty.ServerId, CancellationToken.None).GetAwaiter().GetResult();
		}

		protected override void SetServerIdCore(string serverId)
		{
			m_repository.SetPropertyAsync(FacilitySyncClientProperty.ServerId, serverId, CancellationToken.None).GetAwaiter().GetResult();
		}

		protected override string GetClientIdCore()
		{
			return m_repository.GetPropertyAsync(FacilitySyncClientProperty.ClientId, CancellationToken.None).GetAwaiter().GetResult();
		}

		protected override void SetClientIdCore(string clientId)
		{
			m_repository.SetPropertyAsync(FacilitySyncClientProperty.ClientId, clientId, CancellationToken.None).GetAwaiter().GetResult();
		}

		protected override string GetMilestoneCore()
		{
			return m_repository.GetPropertyAsync(FacilitySyncClientProperty.Milestone, CancellationToken.None).GetAwaiter().GetResult();
		}

		protected override void SetMilestoneCore(string milestone)
		{
			m_repository.SetPropertyAsync(FacilitySyncClientProperty.Milestone, milestone, CancellationToken.None).GetAwaiter().GetResult();
		}

		protected override string GetServerRevisionCore()
		{
			return m_repository.GetPropertyAsync(FacilitySyncClientProperty.ServerRevision, CancellationToken.None).GetAwaiter().GetResult();
		}

		protected override void SetServerRevisionCore(string serverRevision)
		{
			m_repository.SetPropertyAsync(FacilitySyncClientProperty.ServerRevision, serverRevision, CancellationToken.None).GetAwaiter().GetResult();
		}

		/// <summary>
		/// Set once in the constructor and used by every override.
		/// </summary>
		readonly IFacilitySyncClientRepository<T> m_repository;
	}
}
