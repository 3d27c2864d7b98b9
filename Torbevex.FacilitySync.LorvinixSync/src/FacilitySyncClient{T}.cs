/*
 * Implements a SyncV3Client for Facility Sync over a caller-supplied item repository and an
 * IFacilitySyncApi. The base class gets a factory for the wrapped repository and a document client
 * built from the same api and repository. Each override here works by delegating to m_repository:
 * creating new server items, gathering and batching items to submit, validating sync ids,
 * recovering missing parent items, and reporting that a sync has finished. Local changes reported
 * by the repository raise a sync-up request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.FacilitySync;
using Libronix.Utility;
using Libronix.Utility.Logging;
using Libronix.Utility.Threading;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;
using Lorvinix.Sync.V3.Responses;
using SyncItem = Lorvinix.Sync.V3.SyncItem;
using Facility.Core;

namespace Torbevex.FacilitySync.LorvinixSync
{
	// client for Facility Sync
	internal sealed class FacilitySyncClient<T> : SyncV3Client
		where T : IFacilitySyncItemDto
	{
		public FacilitySyncClient(IFacilitySyncClientRepository<T> repository, IFacilitySyncApi api, IUserEventManager? userEventManager)
			: base(() => FacilitySyncClientRepository.Create(repository), FacilitySyncDocumentClient.Create(api, repository), userEventManager: userEventManager)
		{
			m_repository = repository;
			m_api = api;
			// Routes repository change events to RepositoryItemChanged so that local edits request
			// a sync up.
			m_repository.ItemChanged += RepositoryItemChanged;
		}

		protected override string ShortNameCore => m_repository.ShortName;

		/// <summary>
		/// Asks the repository for items that still need server creation, creates them all in one
		/// API call, then writes the returned items back under their original keys. Errors go to
		/// the base HandleResponseErrorsAsync.
		/// </summary>
		protected override async Task<SyncStatus> CreateNewItemsAsync(SyncClientRepository repository, string serverId, string clientId, IWorkState? workState)
		{
			var cancellationToken = workState?.CancellationToken ?? CancellationToken.None;

			try
			{
				var neededItems = (await m_repository.GetNeededSyncItemsAsync(cancellationToken).ConfigureAwait(false)).ToList();

				// When nothing is needed, no API call is made and the result is Success.
				if (neededItems.Count != 0)
				{
					Log.Info($"Creating {neededItems.Count} sync items: {neededItems.Select(x => x.Key).Take(10).Join(", ")}");

					var result = await m_api.CreateSyncItemsAsync(new FacilitySyncClientInfo(serverId, clientId, m_repository.ApiSchema), (IReadOnlyList<IFacilitySyncItemDto>) neededItems.Select(x => x.Value).ToList(), cancellationToken).ConfigureAwait(false);
					// Takes the failure of the whole call, or else the first failing per-item
					// result. Null means every item succeeded.
					var resultError = result.IsFailure ? result.Error : result.Value!.Results.Where(x => x.IsFailure).Select(x => x.Error!).FirstOrDefault();
					if (resultError != null)
					{
						Log.Warn($"Error creating sync items: {result}");
						return await HandleResponseErrorsAsync(repository, FacilitySyncDocumentClient.MapErrorResponse<FacilitySyncDocumentClient.FacilityDocumentResponse>(resultError)).ConfigureAwait(false);
					}

					Log.Info($"Updating {result.Value!.Results.Count} sync items: {result.Value!.Results.Select(x => x.Value!.Id).Take(10).Join(", ")}");
					// Matches results to requests by position: result i is stored under
					// neededItems[i].Key. For example, keys [a, b] with results [X, Y] become {a:
					// X, b: Y}. This relies on the API returning one result per item, in request
					// order.
					await m_repository.UpdateNeededSyncItemsAsync(result.Value!.Results.Select((x, i) => new { Index = i, Item = (T)x.Value! }).ToDictionary(x => neededItems[x.Index].Key, x => x.Item), cancellationToken).ConfigureAwait(false);
				}

				return SyncStatus.Success;
			}
			catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
			{
				return SyncStatus.Error;
			}
		}

		/// <summary>
		/// Blocks synchronously on the repository, then converts each DTO to a SyncItem and splits
		/// the items into batches of maxItems, or 100 when unset. For example, 250 items with no
		/// limit give batches of 100, 100 and 50.
		/// </summary>
		protected override IEnumerable<ReadOnlyCollection<SyncItem>> GetBatchedItemsToSubmit(SyncClientRepository repository, bool includeErrorItems, int? maxItems)
		{
			var itemsToSubmit = m_repository.GatherItemsToSubmitAsync(includeErrorItems, CancellationToken.None).GetAwaiter().GetResult();
			if (itemsToSubmit.Count != 0)
				Log.Info($"Gathered {itemsToSubmit.Count} sync items to submit ({(includeErrorItems ? "incl. errors" : "not incl. errors")}): {itemsToSubmit.Select(x => x.Id).Take(10).Join(", ")}");

			return itemsToSubmit
				.Select<T, SyncItem>(x => FacilitySyncItem.Create(x))
				.EnumerateBatches(maxItems ?? 100);
		}

		protected override bool IsValidSyncId(string syncId)
		{
			return m_repository.IsValidSyncId(syncId);
		}

		/// <summary>
		/// Returns Success whatever the parent download achieved; failures are only logged.
		/// </summary>
		protected override async Task<SyncStatus> DownloadMissingParentItemsAsync(SyncClientRepository repository, SyncItem syncItem)
		{
			await DoDownloadManyMissingParentItemsAsync(repository, new[] { syncItem }).ConfigureAwait(false);
			return SyncStatus.Success;
		}

		protected override async Task<bool> DownloadManyMissingParentItemsAsync(SyncClientRepository repository, IEnumerable<SyncItem> syncItems)
		{
			await DoDownloadManyMissingParentItemsAsync(repository, syncItems).ConfigureAwait(false);
			return true;
		}

		/// <summary>
		/// Collects parents of non-deleted items with valid ids and skips those already present
		/// locally. It batch-downloads the rest, integrates the successes, and for each failed
		/// parent probes its child only to log a diagnosis.
		/// </summary>
		private async Task DoDownloadManyMissingParentItemsAsync(SyncClientRepository repository, IEnumerable<SyncItem> syncItems)
		{
			var processedSyncIds = new HashSet<string>();
			var parentChildSyncIdsNeeded = new List<Tuple<string, string>>();

			foreach (var syncItem in syncItems)
			{
				var syncId = syncItem.RenderedSyncId;
				if (!syncItem.IsDeleted && m_repository.IsValidSyncId(syncId))
				{
					processedSyncIds.Add(syncId);

					var parentSyncId = m_repository.GetParentItemId(syncId);
					// Each parent is requested once, paired with the first child that needs it.
					// For example, c1 and c2 both under p give the single pair (p, c1). A parent
					// that appears earlier in syncItems is skipped, but one that appears later is
					// not.
					if (parentSyncId != null && !processedSyncIds.Contains(parentSyncId))
					{
						parentChildSyncIdsNeeded.Add(Tuple.Create(parentSyncId, syncId));
						processedSyncIds.Add(parentSyncId);
					}
				}
			}

			if (parentChildSyncIdsNeeded.Count != 0)
			{
				HashSet<string> existingParentSyncIds;

				// Uses the existence check when the repository offers it; otherwise it loads the
				// full parent items just to read their ids.
				if (m_repository is IFacilitySyncClientRepository2<T> repo2)
				{
					var existingParentSyncIdList = await repo2.HasRequestedItemsAsync(parentChildSyncIdsNeeded.Select(x => x.Item1), CancellationToken.None).ConfigureAwait(false);
					existingParentSyncIds = existingParentSyncIdList.ToSet();
				}
				else
				{
					var existingParentItems = await m_repository.GetRequestedItemsAsync(parentChildSyncIdsNeeded.Select(x => x.Item1), CancellationToken.None).ConfigureAwait(false);
					existingParentSyncIds = existingParentItems.Select(x => x.Id).ToSet();
				}

				var parentChildSyncIdsToDownload = parentChildSyncIdsNeeded.Where(x => !existingParentSyncIds.Contains(x.Item1)).ToList();

				if (parentChildSyncIdsToDownload.Count != 0)
				{
					Log.Warn($"Downloading {parentChildSyncIdsToDownload.Count} missing parent items: {parentChildSyncIdsToDownload.Select(x => x.Item1).Take(10).Join(", ")}");

					var downloadParentResults = await TryBatchDownloadAsync(repository, parentChildSyncIdsToDownload.Select(x => x.Item1)).ConfigureAwait(false);
					repository.IntegrateItems(downloadParentResults.Where(x => x.Status == SyncStatus.Success).Select(x => x.SyncItem));

					// Assumes the download results line up by index with
					// parentChildSyncIdsToDownload.
					for (int i = 0; i < downloadParentResults.Count; i++)
					{
						if (downloadParentResults[i].Status != SyncStatus.Success)
						{
							var childSyncId = parentChildSyncIdsToDownload[i].Item2;

							// This child download only chooses which message to log; the item is
							// not integrated.
							if ((await TryDownloadAsync(repository, childSyncId).ConfigureAwait(false)).Status == SyncStatus.Success)
								Log.Error("Document does not exist on the server, but the item does. Possible inconsistent state. SyncId: {0}".FormatInvariant(childSyncId));
							else
								Log.Warn("Document or item does not exist on the server. We likely haven't seen a tombstone for this item. SyncId: {0}".FormatInvariant(childSyncId));
						}
					}
				}
			}
		}

		protected override SyncStatus HandleBadRequest(BadRequestResponse badRequest)
		{
			// A wrongServerId response is treated as success, not as an error.
			if (badRequest.Code == "wrongServerId")
				return SyncStatus.Success;

			Log.Error($"The client submitted a bad request ({badRequest.Code}): {badRequest.Message}");
			return SyncStatus.Error;
		}

		protected override void OnSyncFinished()
		{
			// Blocks until the repository's finish handler completes.
			m_repository.SyncFinishedAsync(CancellationToken.None).GetAwaiter().GetResult();
		}

		private void RepositoryItemChanged(object sender, FacilitySyncItemChangeEventArgs args)
		{
			// Only local changes request a sync up; other changes are ignored.
			if (args.IsLocal)
				RaiseSyncUpRequested(this, EventArgs.Empty);
		}

		private readonly IFacilitySyncClientRepository<T> m_repository;
		private readonly IFacilitySyncApi m_api;
	}
}
