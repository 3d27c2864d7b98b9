// Stands in for Lorvinix.Sync.Client.SyncClient (outside sync library): the engine that syncs a client repository
// with a sync service. Upload: the Modified items are sent; an accepted item takes the new revision and becomes
// Synced (unless it changed again meanwhile); on a conflict the later-modified copy wins (a newer local copy is
// rebased on the server's revision and stays Modified, an older one is replaced by the server's copy). Download:
// the items changed since the stored milestone (since the start if Faulted items need repair, or if the server id
// changed) are stored as Synced, server deletions delete the local item, and local Modified items are kept when
// they are newer (a rebased item asks for another upload). The repository is told which items are changing and which changed.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Libronix.Utility.Logging;
using Libronix.Utility.Threading;

namespace Lorvinix.Sync.Client
{
	/// <summary>
	/// Syncs a client repository with a sync service.
	/// </summary>
	public sealed class SyncClient
	{
		public SyncClient(ISyncClientRepository repository, ISyncService service)
		{
			Repository = repository ?? throw new ArgumentNullException(nameof(repository));
			Service = service ?? throw new ArgumentNullException(nameof(service));
			Repository.ItemModified += (sender, e) => UploadRequested?.Invoke(this, EventArgs.Empty);
		}

		public ISyncClientRepository Repository { get; }

		public ISyncService Service { get; }

		/// <summary>
		/// Raised when local items changed.
		/// </summary>
		public event EventHandler UploadRequested;

		/// <summary>
		/// Raised after a sync that uploaded without downloading found newer items on the server.
		/// </summary>
		public event EventHandler DownloadRequested;

		/// <summary>
		/// Syncs the repository with the service.
		/// </summary>
		public async Task<SyncResult> SyncAsync(SyncPurpose purpose, SyncRestrictions restrictions, IWorkState workState)
		{
			workState = workState ?? WorkState.FromCancellationToken(default);
			bool upload = purpose != SyncPurpose.Download && (restrictions & SyncRestrictions.NoUpload) == 0;
			bool download = purpose != SyncPurpose.Upload && (restrictions & SyncRestrictions.NoDownload) == 0;
			bool serverHasNewer = false;
			bool succeeded = true;

			Repository.BeginSync();
			try
			{
				if (upload)
				{
					var uploaded = Repository.GetItemIds(SyncClientItemState.Modified).Select(Repository.ReadItem).Where(x => x != null).ToList();
					if (uploaded.Count != 0)
					{
						Log.Info("Uploading {0} {1} items.", uploaded.Count, Service.ServiceName);
						SyncUploadResult result = await Service.UploadItemsAsync(uploaded.AsReadOnly(), workState.CancellationToken).ConfigureAwait(false);
						SetServerId(result.ServerId);
						var uploadedById = uploaded.ToDictionary(x => x.Id);
						var changedIds = new List<string>();
						foreach (SyncItemResult itemResult in result.Results ?? new ReadOnlyCollection<SyncItemResult>(new SyncItemResult[0]))
						{
							SyncItem local = Repository.ReadItem(itemResult.Id);
							if (itemResult.RevisionNumber != null && local != null)
							{
								bool unchanged = uploadedById.TryGetValue(itemResult.Id, out SyncItem sent) && sent.IsEquivalentTo(local);
								local.RevisionNumber = itemResult.RevisionNumber;
								Repository.WriteItem(local, unchanged ? SyncClientItemState.Synced : SyncClientItemState.Modified);
							}
							else if (itemResult.Conflict != null)
							{
								serverHasNewer = true;
								if (IntegrateServerItem(local, itemResult.Conflict))
									changedIds.Add(itemResult.Id);
							}
							else if (itemResult.Error != null)
							{
								Log.Warn("The {0} service rejected item {1}: {2}", Service.ServiceName, itemResult.Id, itemResult.Error);
								succeeded = false;
							}
						}
						ReportChanged(changedIds);
					}
				}

				if (download)
				{
					string milestone = Repository.GetItemIds(SyncClientItemState.Faulted).Count != 0 ? null : Repository.Milestone;
					SyncDownloadResult result = await Service.DownloadItemsAsync(milestone, workState.CancellationToken).ConfigureAwait(false);
					if (SetServerId(result.ServerId) && milestone != null)
						result = await Service.DownloadItemsAsync(null, workState.CancellationToken).ConfigureAwait(false);
					var items = result.Items ?? new ReadOnlyCollection<SyncItem>(new SyncItem[0]);
					if (items.Count != 0)
					{
						Log.Info("Downloaded {0} {1} items.", items.Count, Service.ServiceName);
						Repository.ReportChangingItems(items.Select(x => x.Id).ToList().AsReadOnly());
						var changedIds = new List<string>();
						foreach (SyncItem item in items)
						{
							if (IntegrateServerItem(null, item))
								changedIds.Add(item.Id);
						}
						ReportChanged(changedIds);
					}
					Repository.Milestone = result.Milestone;
				}
			}
			finally
			{
				Repository.EndSync();
			}

			if (serverHasNewer && !download)
				DownloadRequested?.Invoke(this, EventArgs.Empty);
			if (m_rebased)
			{
				m_rebased = false;
				UploadRequested?.Invoke(this, EventArgs.Empty);
			}
			return workState.Canceled ? SyncResult.Canceled : succeeded ? SyncResult.Success : SyncResult.Error;
		}

		// Stores the server's copy of an item unless the local copy is the same revision or a newer change; returns
		// true if the stored item changed. The local copy is read here if not given, except a Faulted one (which may
		// not be readable and is replaced).
		bool IntegrateServerItem(SyncItem local, SyncItem server)
		{
			SyncClientItemState? state = Repository.GetItemState(server.Id);
			if (state == SyncClientItemState.Faulted)
				local = null;
			else if (local == null && state != null)
				local = Repository.ReadItem(server.Id);
			if (local != null && local.RevisionNumber != null && local.RevisionNumber == server.RevisionNumber)
				return false;
			if (local != null && state == SyncClientItemState.Modified &&
				(local.ModifiedDate ?? DateTimeOffset.MinValue) > (server.ModifiedDate ?? DateTimeOffset.MinValue))
			{
				local.RevisionNumber = server.RevisionNumber;
				Repository.WriteItem(local, SyncClientItemState.Modified);
				m_rebased = true;
				return false;
			}
			if (server.IsDeleted)
			{
				if (state == null)
					return false;
				Repository.DeleteItem(server.Id);
				return true;
			}
			Repository.WriteItem(server, SyncClientItemState.Synced);
			return true;
		}

		// Stores the server id; returns true if it differs from a server id stored before.
		bool SetServerId(string serverId)
		{
			string known = Repository.ServerId;
			if (serverId == null || serverId == known)
				return false;
			Repository.ServerId = serverId;
			Repository.Milestone = null;
			return known != null;
		}

		void ReportChanged(List<string> changedIds)
		{
			if (changedIds.Count != 0)
				Repository.ReportChangedItems(changedIds.AsReadOnly());
		}

		bool m_rebased;

		static readonly Logger Log = LogManager.GetLogger("SyncClient");
	}
}
