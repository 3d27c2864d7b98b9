// Stands in for Lorvinix.Sync.V3.SyncV3Client (outside sync library): the V3 sync engine, an ISyncClient over a
// SyncClientRepository (opened for each sync) and a DocumentClient. A sync:
//  1. gets the server id; if the server changed since the last sync, the items synced after the epoch at which the
//     old server id ended (all items if unknown) are marked to submit again and the milestone is reset;
//  2. (unless downloading only) creates the new items, then submits the changed items in batches, storing each
//     accepted upload;
//  3. downloads the items changed since the milestone (page by page while the server says Partial), fetches the
//     missing parents, integrates the items, applies the results of earlier uploads (accepted -> synced, conflict ->
//     the server's recommended item is integrated, error -> submit error), submits again the items the server asks
//     for, and stores the milestone; then downloads again the items that failed to download.
// With a user event manager, the revision of the event named after ShortName is compared with the one the last
// download saw: a timed download (SyncPurpose.Download) is skipped when it is unchanged, and an upload-only sync
// raises SyncDownloadRequested when it changed. Local changes (RaiseSyncUpRequested) raise SyncUploadRequested
// once no further change came for the upload delay.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Libronix.Utility.Logging;
using Libronix.Utility.Threading;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3.Responses;

namespace Lorvinix.Sync.V3
{
	public abstract class SyncV3Client : ISyncClient
	{
		protected SyncV3Client(Func<SyncClientRepository> openRepository, DocumentClient documentClient, TimeSpan? syncUploadDelay = null, IUserEventManager userEventManager = null)
		{
			m_openRepository = openRepository ?? throw new ArgumentNullException(nameof(openRepository));
			m_documentClient = documentClient ?? throw new ArgumentNullException(nameof(documentClient));
			m_syncUploadDelay = syncUploadDelay ?? TimeSpan.FromSeconds(3);
			m_userEventManager = userEventManager;
			m_syncLock = new SemaphoreSlim(1);
			Log = LogManager.GetLogger(GetType().Name);
		}

		public string ShortName => ShortNameCore;

		public event EventHandler SyncDownloadRequested;

		public event EventHandler SyncUploadRequested;

		/// <summary>
		/// Syncs (one sync at a time).
		/// </summary>
		public async Task<SyncResult> SyncAsync(SyncPurpose purpose, SyncRestrictions restrictions, IWorkState workState)
		{
			workState = workState ?? WorkState.FromCancellationToken(CancellationToken.None);
			await m_syncLock.WaitAsync().ConfigureAwait(false);
			try
			{
				SyncClientRepository repository = m_openRepository();
				try
				{
					SyncStatus status = await SyncCoreAsync(repository, purpose, restrictions, workState).ConfigureAwait(false);
					if (status != SyncStatus.Success)
						Log.Warn("Sync of {0} ended with {1}.", ShortName, status);
					return workState.Canceled ? SyncResult.Canceled : status == SyncStatus.Success ? SyncResult.Success : SyncResult.Error;
				}
				finally
				{
					(repository as IDisposable)?.Dispose();
				}
			}
			finally
			{
				m_syncLock.Release();
			}
		}

		protected abstract string ShortNameCore { get; }

		protected Logger Log { get; }

		/// <summary>
		/// Creates on the server the items that have no sync id yet.
		/// </summary>
		protected abstract Task<SyncStatus> CreateNewItemsAsync(SyncClientRepository repository, string serverId, string clientId, IWorkState workState);

		/// <summary>
		/// The items to submit, in batches of at most maxItems (100 if null).
		/// </summary>
		protected virtual IEnumerable<ReadOnlyCollection<SyncItem>> GetBatchedItemsToSubmit(SyncClientRepository repository, bool includeErrorItems, int? maxItems)
		{
			return repository.GatherItemsToSubmit(includeErrorItems).Chunk(maxItems ?? 100).Select(x => Array.AsReadOnly(x));
		}

		protected abstract bool IsValidSyncId(string syncId);

		/// <summary>
		/// Downloads the parent of a downloaded item if it is missing locally.
		/// </summary>
		protected abstract Task<SyncStatus> DownloadMissingParentItemsAsync(SyncClientRepository repository, SyncItem syncItem);

		/// <summary>
		/// Downloads the missing parents of downloaded items; false stops the sync.
		/// </summary>
		protected virtual async Task<bool> DownloadManyMissingParentItemsAsync(SyncClientRepository repository, IEnumerable<SyncItem> syncItems)
		{
			foreach (SyncItem syncItem in syncItems)
			{
				if (await DownloadMissingParentItemsAsync(repository, syncItem).ConfigureAwait(false) != SyncStatus.Success)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Decides what a bad request means for the sync.
		/// </summary>
		protected virtual SyncStatus HandleBadRequest(BadRequestResponse badRequest)
		{
			Log.Error("The client submitted a bad request ({0}): {1}", badRequest.Code, badRequest.Message);
			return SyncStatus.Error;
		}

		/// <summary>
		/// Called at the end of every sync that got through.
		/// </summary>
		protected virtual void OnSyncFinished()
		{
			Log.Info("Sync of {0} finished.", ShortName);
		}

		/// <summary>
		/// The status for a failed response.
		/// </summary>
		protected Task<SyncStatus> HandleResponseErrorsAsync(SyncClientRepository repository, DocumentResponse response)
		{
			SyncStatus status;
			if (response.BadRequestResponse != null)
			{
				status = HandleBadRequest(response.BadRequestResponse);
			}
			else if (response.UnavailableResponse != null)
			{
				Log.Warn("The {0} service is unavailable ({1}).", ShortName, response.UnavailableResponse.Code);
				status = SyncStatus.Error;
			}
			else
			{
				Log.Warn(response.NotFound ? "The {0} service did not find what was asked." : "The {0} service failed.", ShortName);
				status = SyncStatus.Error;
			}
			return Task.FromResult(status);
		}

		/// <summary>
		/// Downloads one item.
		/// </summary>
		protected async Task<DownloadResult> TryDownloadAsync(SyncClientRepository repository, string syncId)
		{
			return await ToDownloadResultAsync(repository, syncId, await m_documentClient.GetSyncItemAsync(syncId).ConfigureAwait(false)).ConfigureAwait(false);
		}

		/// <summary>
		/// Downloads items: one result per id, in the same order.
		/// </summary>
		protected async Task<ReadOnlyCollection<DownloadResult>> TryBatchDownloadAsync(SyncClientRepository repository, IEnumerable<string> syncIds)
		{
			var ids = syncIds.ToList();
			var responses = await m_documentClient.GetSyncItemBatchAsync(ids).ConfigureAwait(false);
			var results = new List<DownloadResult>();
			for (int index = 0; index < ids.Count; index++)
				results.Add(await ToDownloadResultAsync(repository, ids[index], index < responses.Count ? responses[index] : null).ConfigureAwait(false));
			return results.AsReadOnly();
		}

		/// <summary>
		/// Asks for an upload once no further local change comes for the upload delay.
		/// </summary>
		protected void RaiseSyncUpRequested(object sender, EventArgs e)
		{
			if (m_syncUploadDelay <= TimeSpan.Zero)
			{
				SyncUploadRequested?.Invoke(this, EventArgs.Empty);
				return;
			}
			lock (m_syncLock)
			{
				if (m_uploadTimer == null)
					m_uploadTimer = new Timer(_ => SyncUploadRequested?.Invoke(this, EventArgs.Empty));
				m_uploadTimer.Change(m_syncUploadDelay, Timeout.InfiniteTimeSpan);
			}
		}

		async Task<DownloadResult> ToDownloadResultAsync(SyncClientRepository repository, string syncId, SyncItemResponse response)
		{
			if (response?.OK is InvalidSyncItem invalid)
			{
				Log.Warn("Downloaded item {0} is not valid: {1}", syncId, string.Join(" ", invalid.ValidationErrors));
				return new DownloadResult(SyncStatus.InvalidChangeSet, null);
			}
			if (response?.OK != null)
				return new DownloadResult(SyncStatus.Success, response.OK);
			SyncStatus status = response == null ? SyncStatus.Error : await HandleResponseErrorsAsync(repository, response).ConfigureAwait(false);
			return new DownloadResult(status == SyncStatus.Success ? SyncStatus.Error : status, null);
		}

		async Task<SyncStatus> SyncCoreAsync(SyncClientRepository repository, SyncPurpose purpose, SyncRestrictions restrictions, IWorkState workState)
		{
			bool upload = purpose != SyncPurpose.Download && (restrictions & SyncRestrictions.NoUpload) == 0;
			bool download = purpose != SyncPurpose.Upload && (restrictions & SyncRestrictions.NoDownload) == 0;
			string eventRevision = m_userEventManager?.GetEventRevision(ShortName)?.ToString("N");
			if (purpose == SyncPurpose.Download && eventRevision != null && eventRevision == repository.ServerRevision &&
				!repository.HasItemsWithState(SyncItemState.DownloadError))
			{
				OnSyncFinished();
				return SyncStatus.Success;
			}

			string clientId = repository.ClientId;
			if (clientId == null)
				repository.ClientId = clientId = Guid.NewGuid().ToString("N");

			ServerIdResponse serverIdResponse = await m_documentClient.GetServerIdAsync().ConfigureAwait(false);
			if (serverIdResponse.OK == null)
				return await HandleResponseErrorsAsync(repository, serverIdResponse).ConfigureAwait(false);
			string serverId = serverIdResponse.OK.ServerId;
			string knownServerId = repository.ServerId;
			if (knownServerId != serverId)
			{
				if (knownServerId != null)
				{
					PreviousServerId previous = serverIdResponse.OK.PreviousIds?.FirstOrDefault(x => x.ServerId == knownServerId);
					Log.Warn("The {0} server changed from {1} to {2}; submitting again the items changed after epoch {3}.", ShortName, knownServerId, serverId, previous?.Epoch.ToString() ?? "(unknown)");
					repository.SetItemsAsModifiedAfterEpoch(previous?.Epoch);
				}
				// "" (not null, which a repository may not store) is no milestone: download everything
				if (repository.Milestone != null)
					repository.Milestone = "";
				repository.ServerId = serverId;
			}

			bool submitted = false;
			if (upload)
			{
				if (workState.Canceled)
					return SyncStatus.FailedToApply;
				SyncStatus status = await CreateNewItemsAsync(repository, serverId, clientId, workState).ConfigureAwait(false);
				if (status != SyncStatus.Success)
					return status;
				var submitResult = await SubmitAsync(repository, serverId, clientId, GetBatchedItemsToSubmit(repository, purpose == SyncPurpose.Migration, m_documentClient.MaxSyncItemBatchSize), workState).ConfigureAwait(false);
				if (submitResult.Status != SyncStatus.Success)
					return submitResult.Status;
				submitted = submitResult.Submitted;
				if (!download && eventRevision != null && eventRevision != repository.ServerRevision)
					SyncDownloadRequested?.Invoke(this, EventArgs.Empty);
			}

			if (download || submitted)
			{
				string milestone = repository.Milestone;
				LatestItems latest;
				do
				{
					if (workState.Canceled)
						return SyncStatus.FailedToApply;
					LatestItemsResponse response = await m_documentClient.GetLatestItemsAsync(serverId, clientId, milestone).ConfigureAwait(false);
					if (response.OK == null)
						return await HandleResponseErrorsAsync(repository, response).ConfigureAwait(false);
					latest = response.OK;

					var items = new List<SyncItem>();
					foreach (SyncItem item in latest.Items ?? new ReadOnlyCollection<SyncItem>(new SyncItem[0]))
					{
						if (item is InvalidSyncItem invalid)
							Log.Warn("Skipping invalid item {0}: {1}", item.RenderedSyncId, string.Join(" ", invalid.ValidationErrors));
						else if (!IsValidSyncId(item.RenderedSyncId))
							Log.Warn("Skipping item with unknown sync id {0}.", item.RenderedSyncId);
						else
							items.Add(item);
					}
					if (items.Count != 0)
					{
						if (!await DownloadManyMissingParentItemsAsync(repository, items).ConfigureAwait(false))
							return SyncStatus.Error;
						repository.IntegrateItems(items);
					}

					foreach (UploadResult uploadResult in latest.Uploads ?? new ReadOnlyCollection<UploadResult>(new UploadResult[0]))
						ApplyUploadResult(repository, uploadResult);

					if (latest.Requests != null && latest.Requests.Count != 0)
					{
						var requested = repository.GetRequestedItems(latest.Requests);
						var submitResult = await SubmitAsync(repository, serverId, clientId, requested.Chunk(m_documentClient.MaxSyncItemBatchSize).Select(x => Array.AsReadOnly(x)), workState).ConfigureAwait(false);
						if (submitResult.Status != SyncStatus.Success)
							return submitResult.Status;
					}

					milestone = latest.Milestone;
					repository.Milestone = milestone;
				}
				while (latest.Partial);

				var downloadErrorIds = repository.GetDownloadErrorItemIds();
				if (downloadErrorIds.Count != 0)
				{
					var results = await TryBatchDownloadAsync(repository, downloadErrorIds).ConfigureAwait(false);
					repository.IntegrateItems(results.Where(x => x.Status == SyncStatus.Success).Select(x => x.SyncItem));
				}

				if (eventRevision != null)
					repository.ServerRevision = eventRevision;
			}

			OnSyncFinished();
			return SyncStatus.Success;
		}

		void ApplyUploadResult(SyncClientRepository repository, UploadResult upload)
		{
			foreach (SuccessfulItem success in upload.Success ?? new ReadOnlyCollection<SuccessfulItem>(new SuccessfulItem[0]))
			{
				if (repository.SetItemAsSynced(success.Id, success.Version, success.Epoch, upload.Id) == SyncItemState.ItemDoesNotExist)
					Log.Info("Submitted item {0} no longer exists locally.", success.Id);
			}
			var conflicts = (upload.Conflicts ?? new ReadOnlyCollection<ConflictingItem>(new ConflictingItem[0]))
				.Select(x => x.Recommended ?? x.Conflict).Where(x => x != null).ToList();
			if (conflicts.Count != 0)
			{
				Log.Info("Integrating the server's merge of {0} conflicting items.", conflicts.Count);
				repository.IntegrateItems(conflicts, upload.Id);
			}
			var errors = upload.Errors ?? new ReadOnlyCollection<ErrorItem>(new ErrorItem[0]);
			foreach (ErrorItem error in errors)
				Log.Warn("The server rejected item {0} ({1}): {2}", error.Id, error.ErrorCode, error.Message);
			if (errors.Count != 0)
				repository.SetItemsAsSubmitError(errors.Select(x => x.Id), upload.Id);
			repository.DeleteUpload(upload.Id);
		}

		async Task<(SyncStatus Status, bool Submitted)> SubmitAsync(SyncClientRepository repository, string serverId, string clientId, IEnumerable<ReadOnlyCollection<SyncItem>> batches, IWorkState workState)
		{
			bool submitted = false;
			foreach (ReadOnlyCollection<SyncItem> batch in batches)
			{
				if (batch.Count == 0)
					continue;
				if (workState.Canceled)
					return (SyncStatus.FailedToApply, submitted);
				UploadItemsResponse response = await m_documentClient.SubmitItemsAsync(serverId, clientId, batch).ConfigureAwait(false);
				if (response.Accepted == null)
					return (await HandleResponseErrorsAsync(repository, response).ConfigureAwait(false), submitted);
				repository.StoreUpload(response.Accepted.UploadId, batch.Select(x => x.RenderedSyncId), DateTimeOffset.Now);
				submitted = true;
			}
			return (SyncStatus.Success, submitted);
		}

		/// <summary>
		/// The outcome of downloading one item.
		/// </summary>
		protected sealed class DownloadResult
		{
			public DownloadResult(SyncStatus status, SyncItem syncItem)
			{
				Status = status;
				SyncItem = syncItem;
			}

			public SyncStatus Status { get; }

			/// <summary>
			/// The item, if Status is Success.
			/// </summary>
			public SyncItem SyncItem { get; }
		}

		readonly Func<SyncClientRepository> m_openRepository;
		readonly DocumentClient m_documentClient;
		readonly TimeSpan m_syncUploadDelay;
		readonly IUserEventManager m_userEventManager;
		readonly SemaphoreSlim m_syncLock;
		Timer m_uploadTimer;
	}
}
