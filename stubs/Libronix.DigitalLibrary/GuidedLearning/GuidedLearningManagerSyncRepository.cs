// Stand-in for the guided-learning engine's sync repository (Libronix.DigitalLibrary.GuidedLearning):
// the concrete GuidedLearningSyncClientRepository of Torbevex.GuidedLearningApi.Sync.v1.Client over the engine's own store. Each plan is a
// sync document: its heading (title) and its progress are the items, and a deleted plan's document
// goes up as a tombstone.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.Utility;
using Lorvinix.Sync.V3;
using Torbevex.GuidedLearningApi.Sync.v1.Client;
using Torbevex.GuidedLearningApi.v1;

namespace Libronix.DigitalLibrary.GuidedLearning
{
	internal sealed class GuidedLearningManagerSyncRepository : GuidedLearningSyncClientRepository
	{
		public GuidedLearningManagerSyncRepository(GuidedLearningManager manager)
		{
			m_manager = manager;
			m_store = manager.Store;
		}

		protected override bool HasDocumentCore(string docId)
		{
			lock (m_store.Lock)
				return m_store.Data.Plans.Any(x => x.DocId == docId);
		}

		protected override ReadOnlyCollection<CreateDocumentRequestItem> GetDocumentsWithoutIdCore()
		{
			lock (m_store.Lock)
			{
				return m_store.Data.Plans.Where(x => x.DocId == null)
					.Select(x => new CreateDocumentRequestItem(x.InternalId, x.ExternalId, x.TemplateToken, x.TemplateVersion)).ToList().AsReadOnly();
			}
		}

		protected override void SetSyncIdForItemCore(long internalId, SyncId syncId, long version)
		{
			lock (m_store.Lock)
			{
				var plan = m_store.Data.Plans.FirstOrDefault(x => x.InternalId == internalId);
				if (plan == null)
					return;
				plan.DocId = syncId.DocId;
				plan.Heading.Version = version;
				plan.Heading.SetModified();
				plan.Progress.SetModified();
				m_store.Save();
			}
		}

		protected override IEnumerable<SyncItem> GatherItemsToSubmitCore(bool includeErrorItems)
		{
			lock (m_store.Lock)
			{
				var items = new List<SyncItem>();
				foreach (var plan in m_store.Data.Plans.Where(x => x.DocId != null))
				{
					if (plan.Heading.IsModified && (includeErrorItems || !plan.Heading.IsSubmitError))
						items.Add(CreateHeadingItem(plan));
					if (plan.Progress.IsModified && (includeErrorItems || !plan.Progress.IsSubmitError))
						items.Add(CreateProgressItem(plan));
				}
				items.AddRange(m_store.Data.DeletedDocuments.Select(x => new TombstoneSyncItem(x.DocId, x.Version, null, x.Modified)));
				return items.AsReadOnly();
			}
		}

		protected override ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<SyncId> syncIds)
		{
			lock (m_store.Lock)
			{
				var items = new List<SyncItem>();
				foreach (var syncId in syncIds)
				{
					var plan = m_store.Data.Plans.FirstOrDefault(x => x.DocId == syncId.DocId);
					if (plan != null && syncId.Kind == SyncItemKind.Heading)
						items.Add(CreateHeadingItem(plan));
					else if (plan != null && syncId.Kind == SyncItemKind.Progress)
						items.Add(CreateProgressItem(plan));
				}
				return items.AsReadOnly();
			}
		}

		protected override void SetItemsAsSubmitErrorCore(IEnumerable<SyncId> syncIds, string uploadId)
		{
			lock (m_store.Lock)
			{
				foreach (var state in syncIds.Select(FindState).Where(x => x != null))
					state.IsSubmitError = true;
				m_store.Save();
			}
		}

		protected override SyncItemState SetItemAsSyncedCore(SyncId parsedId, long version, int epoch, string uploadId)
		{
			lock (m_store.Lock)
			{
				var deleted = m_store.Data.DeletedDocuments.FirstOrDefault(x => x.DocId == parsedId.DocId);
				if (deleted != null && parsedId.Kind == SyncItemKind.Heading)
				{
					m_store.Data.DeletedDocuments.Remove(deleted);
					m_store.Save();
					return SyncItemState.Complete;
				}

				var state = FindState(parsedId);
				if (state == null)
					return SyncItemState.ItemDoesNotExist;
				state.Version = version;
				state.Epoch = epoch;
				// a change made after the upload was gathered is still to go up
				if (state.UploadId == uploadId)
					state.IsModified = false;
				state.IsSubmitError = false;
				m_store.Save();
				return SyncItemState.Complete;
			}
		}

		protected override void StoreUploadCore(string uploadId, IEnumerable<SyncId> syncIds, DateTimeOffset time)
		{
			lock (m_store.Lock)
			{
				var ids = syncIds.ToList();
				foreach (var state in ids.Select(FindState).Where(x => x != null))
					state.UploadId = uploadId;
				m_store.Data.Uploads.Add(new UploadRecord { UploadId = uploadId, SyncIds = ids.Select(x => x.Render()).ToList(), Time = time });
				m_store.Save();
			}
		}

		protected override void DeleteUploadCore(string uploadId)
		{
			lock (m_store.Lock)
			{
				m_store.Data.Uploads.RemoveAll(x => x.UploadId == uploadId);
				m_store.Save();
			}
		}

		protected override ReadOnlyCollection<string> GetUploadsCore(DateTimeOffset? olderThan)
		{
			lock (m_store.Lock)
				return m_store.Data.Uploads.Where(x => olderThan == null || x.Time < olderThan).Select(x => x.UploadId).ToList().AsReadOnly();
		}

		protected override ReadOnlyCollection<SyncId> GetDownloadErrorItemSyncIdsCore()
		{
			lock (m_store.Lock)
				return m_store.Data.DownloadErrorSyncIds.Select(SyncId.Parse).ToList().AsReadOnly();
		}

		protected override void SetItemsAsModifiedAfterEpochCore(int? epoch)
		{
			lock (m_store.Lock)
			{
				foreach (var state in m_store.Data.Plans.SelectMany(x => new[] { x.Heading, x.Progress }).Where(x => epoch == null || x.Epoch == null || x.Epoch > epoch))
					state.IsModified = true;
				m_store.Save();
			}
		}

		protected override bool HasItemsWithStateCore(SyncItemState state)
		{
			lock (m_store.Lock)
			{
				if (state == SyncItemState.DownloadError)
					return m_store.Data.DownloadErrorSyncIds.Count != 0;
				return state == SyncItemState.SubmitError && m_store.Data.Plans.Any(x => x.Heading.IsSubmitError || x.Progress.IsSubmitError);
			}
		}

		protected override void IntegrateItemsCore(IEnumerable<SyncItem> items, string uploadId)
		{
			foreach (var item in items)
				IntegrateItemCore(item, uploadId);
		}

		/// <summary>
		/// A heading makes or renames the plan, a progress item sets its progress, and a deleted
		/// heading or tombstone deletes it. A local change not yet uploaded is kept. Progress for a
		/// plan that is not here is a download error, fetched again on the next sync.
		/// </summary>
		protected override void IntegrateItemCore(SyncItem item, string uploadId)
		{
			var syncId = SyncId.TryParse(item.RenderedSyncId);
			if (syncId == null)
				return;

			lock (m_store.Lock)
			{
				var plan = m_store.Data.Plans.FirstOrDefault(x => x.DocId == syncId.DocId);
				m_store.Data.DownloadErrorSyncIds.Remove(item.RenderedSyncId);
				if (item.IsDeleted)
				{
					if (syncId.Kind == SyncItemKind.Heading && plan != null)
						m_store.Data.Plans.Remove(plan);
				}
				else if (item is HeadingSyncItem heading)
				{
					plan ??= CreatePlanForDocument(heading);
					if (!plan.Heading.IsModified || plan.Heading.Version == null || plan.Heading.Version <= heading.Version)
					{
						plan.Title = heading.Title;
						plan.Heading.IsModified = false;
					}
					plan.Heading.Version = heading.Version;
					plan.Heading.Epoch = heading.Epoch;
				}
				else if (item is ProgressSyncItem && plan == null)
				{
					m_store.Data.DownloadErrorSyncIds.Add(item.RenderedSyncId);
				}
				else if (item is ProgressSyncItem progress)
				{
					if (!plan.Progress.IsModified || plan.Progress.UploadId == uploadId)
					{
						plan.CurrentScreenIndex = progress.CurrentScreenIndex;
						var completed = progress.CompletedScreenIndexes;
						plan.CompletedScreens = Enumerable.Range(0, Math.Max(plan.CompletedScreens.Count, completed.Count == 0 ? 0 : completed.Max() + 1)).Select(completed.Contains).ToList();
						plan.ElapsedSeconds = progress.ElapsedSeconds ?? 0;
						plan.Modified = progress.ModifiedDate.UtcDateTime;
						plan.Progress.IsModified = false;
					}
					plan.Progress.Version = progress.Version;
					plan.Progress.Epoch = progress.Epoch;
				}
				m_store.Save();
			}
		}

		protected override string GetServerIdCore() => GetProperty("ServerId");
		protected override void SetServerIdCore(string serverId) => SetProperty("ServerId", serverId);
		protected override string GetClientIdCore() => GetProperty("ClientId");
		protected override void SetClientIdCore(string clientId) => SetProperty("ClientId", clientId);
		protected override string GetMilestoneCore() => GetProperty("Milestone");
		protected override void SetMilestoneCore(string milestone) => SetProperty("Milestone", milestone);
		protected override string GetServerRevisionCore() => GetProperty("ServerRevision");
		protected override void SetServerRevisionCore(string serverRevision) => SetProperty("ServerRevision", serverRevision);

		string GetProperty(string name)
		{
			lock (m_store.Lock)
				return m_store.Data.SyncProperties.TryGetValue(name, out var value) ? value : null;
		}

		void SetProperty(string name, string value)
		{
			lock (m_store.Lock)
			{
				m_store.Data.SyncProperties[name] = value;
				m_store.Save();
			}
		}

		PlanRecord CreatePlanForDocument(HeadingSyncItem heading)
		{
			var template = m_manager.GetTemplates().FirstOrDefault(x => x.Token == heading.TemplateToken);
			var modified = heading.ModifiedDate.UtcDateTime;
			var plan = template != null ? m_manager.CreatePlanRecord(template, heading.Title, modified) :
				new PlanRecord { InternalId = m_store.Data.NextInternalId++, TemplateToken = heading.TemplateToken, ScheduleKind = GuidedLearningPlanScheduleSettingsKind.OwnPace, Modified = modified };
			var externalId = heading.ExternalId ?? Guid.NewGuid();
			plan.ExternalId = externalId;
			plan.Id = externalId.ToLowerNoDashString();
			plan.TemplateVersion = heading.TemplateVersion;
			plan.DocId = heading.SyncId.DocId;
			plan.Progress.IsModified = false;
			if (template == null)
				m_store.Data.Plans.Add(plan);
			return plan;
		}

		SyncState FindState(SyncId syncId)
		{
			var plan = m_store.Data.Plans.FirstOrDefault(x => x.DocId == syncId.DocId);
			return plan == null ? null : syncId.Kind == SyncItemKind.Progress ? plan.Progress : syncId.Kind == SyncItemKind.Heading ? plan.Heading : null;
		}

		static HeadingSyncItem CreateHeadingItem(PlanRecord plan) =>
			new HeadingSyncItem(SyncId.CreateHeadingId(plan.DocId), false, plan.Heading.Version, plan.Heading.Epoch, plan.Modified, null, plan.TemplateToken, plan.TemplateVersion, plan.ExternalId, plan.Title);

		static ProgressSyncItem CreateProgressItem(PlanRecord plan) =>
			new ProgressSyncItem(SyncId.CreateProgressId(plan.DocId), false, plan.Progress.Version, plan.Progress.Epoch, plan.Modified, null, plan.CurrentScreenIndex,
				plan.CompletedScreens.Select((x, i) => x ? i : -1).Where(x => x >= 0), plan.ElapsedSeconds);

		readonly GuidedLearningManager m_manager;
		readonly GuidedLearningStore m_store;
	}
}
