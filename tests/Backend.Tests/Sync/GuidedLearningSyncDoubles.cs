using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Lorvinix.Sync.V3;
using Torbevex.GuidedLearningApi.Sync.v1;
using Torbevex.GuidedLearningApi.Sync.v1.Client;

namespace Backend.Tests.Sync
{
	/// <summary>
	/// An in-memory guided learning sync server: a created document gets a heading; an upload based on the current
	/// version (or a new item) is stored under the next version, any other is a conflict; upload results come with
	/// the next sync down.
	/// </summary>
	sealed class MemoryGuidedLearningSyncApi : IGuidedLearningSyncApi
	{
		public Dictionary<string, SyncItemDto> Items { get; } = new Dictionary<string, SyncItemDto>();

		public long Version { get; set; }

		public Task<ServiceResult<GetServerIdResponseDto>> GetServerIdAsync(GetServerIdRequestDto request, CancellationToken cancellationToken) =>
			Task.FromResult(ServiceResult.Success(new GetServerIdResponseDto { ServerId = "server1" }));

		public Task<ServiceResult<CreateDocumentResponseDto>> CreateDocumentAsync(CreateDocumentRequestDto request, CancellationToken cancellationToken)
		{
			var heading = AddHeading("doc" + request.ExternalId, "New course", request.ExternalId);
			return Task.FromResult(ServiceResult.Success(new CreateDocumentResponseDto { Created = new DocumentInfoDto { Id = heading.Id, Version = heading.Version } }));
		}

		public Task<ServiceResult<SyncUpResponseDto>> SyncUpAsync(SyncUpRequestDto request, CancellationToken cancellationToken)
		{
			var result = new UploadResultDto { Id = "upload" + (m_uploads.Count + 1) };
			var success = new List<SuccessfulItemDto>();
			var conflicts = new List<ConflictingItemDto>();
			foreach (var item in request.Items)
			{
				if (Items.TryGetValue(item.Id, out var current) && current.Version != item.Version)
				{
					conflicts.Add(new ConflictingItemDto { Id = item.Id, RecommendedItem = current });
				}
				else
				{
					Items[item.Id] = new SyncItemDto { Id = item.Id, Version = ++Version, Epoch = 1, ModifiedDate = item.ModifiedDate, Heading = item.Heading, Schedule = item.Schedule, Progress = item.Progress };
					success.Add(new SuccessfulItemDto { Id = item.Id, Version = Version, Epoch = 1 });
				}
			}
			result.Success = success;
			result.Conflicts = conflicts;
			m_uploads.Add(result);
			return Task.FromResult(ServiceResult.Success(new SyncUpResponseDto { UploadId = result.Id }));
		}

		public Task<ServiceResult<SyncDownResponseDto>> SyncDownAsync(SyncDownRequestDto request, CancellationToken cancellationToken)
		{
			long since = request.Since == null ? 0 : long.Parse(request.Since);
			var response = new SyncDownResponseDto
			{
				Milestone = Version.ToString(),
				Items = Items.Values.Where(x => x.Version > since).ToList(),
				Uploads = m_uploads.ToList(),
			};
			m_uploads.Clear();
			return Task.FromResult(ServiceResult.Success(response));
		}

		public Task<ServiceResult<GetSyncItemResponseDto>> GetSyncItemAsync(GetSyncItemRequestDto request, CancellationToken cancellationToken)
		{
			string id = request.Kind == "heading" ? request.DocId : request.DocId + "/" + request.Kind;
			return Task.FromResult(Items.TryGetValue(id, out var item) ?
				ServiceResult.Success(new GetSyncItemResponseDto { Item = item }) :
				ServiceResult.Failure<GetSyncItemResponseDto>(ServiceErrors.CreateNotFound()));
		}

		public SyncItemDto AddHeading(string docId, string title, string externalId)
		{
			var heading = new SyncItemDto
			{
				Id = docId,
				Version = ++Version,
				Epoch = 1,
				ModifiedDate = "2026-01-02T03:04:05Z",
				Heading = new HeadingDto { Title = title, TemplateToken = "course", TemplateVersion = "1", ExternalId = externalId },
			};
			Items[docId] = heading;
			return heading;
		}

		readonly List<UploadResultDto> m_uploads = new List<UploadResultDto>();
	}

	/// <summary>
	/// An in-memory guided learning client store.
	/// </summary>
	sealed class MemoryGuidedLearningRepository : GuidedLearningSyncClientRepository
	{
		public Dictionary<string, SyncItem> Items { get; } = new Dictionary<string, SyncItem>();

		public HashSet<string> Modified { get; } = new HashSet<string>();

		public HashSet<string> SubmitErrors { get; } = new HashSet<string>();

		public List<CreateDocumentRequestItem> DocumentsWithoutId { get; } = new List<CreateDocumentRequestItem>();

		public Dictionary<long, string> CreatedDocumentIds { get; } = new Dictionary<long, string>();

		public Dictionary<string, List<string>> Uploads { get; } = new Dictionary<string, List<string>>();

		public void Change(GuidedLearningSyncItem item)
		{
			Items[item.RenderedSyncId] = item;
			Modified.Add(item.RenderedSyncId);
		}

		protected override IEnumerable<SyncItem> GatherItemsToSubmitCore(bool includeErrorItems) =>
			Items.Values.Where(x => Modified.Contains(x.RenderedSyncId) || (includeErrorItems && SubmitErrors.Contains(x.RenderedSyncId))).ToList();

		protected override ReadOnlyCollection<SyncId> GetDownloadErrorItemSyncIdsCore() => new List<SyncId>().AsReadOnly();

		protected override ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<SyncId> syncIds) =>
			syncIds.Select(x => x.Render()).Where(Items.ContainsKey).Select(x => Items[x]).ToList().AsReadOnly();

		protected override void SetItemsAsSubmitErrorCore(IEnumerable<SyncId> syncIds, string uploadId)
		{
			foreach (var id in syncIds.Select(x => x.Render()))
			{
				Modified.Remove(id);
				SubmitErrors.Add(id);
			}
		}

		protected override void SetItemsAsModifiedAfterEpochCore(int? epoch)
		{
			foreach (var item in Items.Values.Where(x => epoch == null || x.Epoch > epoch))
				Modified.Add(item.RenderedSyncId);
		}

		protected override bool HasItemsWithStateCore(SyncItemState state) => state == SyncItemState.SubmitError && SubmitErrors.Count != 0;

		protected override void IntegrateItemCore(SyncItem item, string uploadId)
		{
			Items[item.RenderedSyncId] = item;
			Modified.Remove(item.RenderedSyncId);
		}

		protected override void IntegrateItemsCore(IEnumerable<SyncItem> items, string uploadId)
		{
			foreach (var item in items)
				IntegrateItemCore(item, uploadId);
		}

		protected override void SetSyncIdForItemCore(long internalId, SyncId syncId, long version)
		{
			CreatedDocumentIds[internalId] = syncId.Render();
			DocumentsWithoutId.RemoveAll(x => x.InternalId == internalId);
		}

		protected override SyncItemState SetItemAsSyncedCore(SyncId parsedId, long version, int epoch, string uploadId)
		{
			if (!Items.TryGetValue(parsedId.Render(), out var item))
				return SyncItemState.ItemDoesNotExist;
			Items[item.RenderedSyncId] = ((GuidedLearningSyncItem) item).CloneWithVerionAndEpoch(version, epoch);
			Modified.Remove(item.RenderedSyncId);
			return SyncItemState.Complete;
		}

		protected override void StoreUploadCore(string uploadId, IEnumerable<SyncId> syncIds, DateTimeOffset time) =>
			Uploads[uploadId] = syncIds.Select(x => x.Render()).ToList();

		protected override void DeleteUploadCore(string uploadId) => Uploads.Remove(uploadId);

		protected override ReadOnlyCollection<string> GetUploadsCore(DateTimeOffset? olderThan) => Uploads.Keys.ToList().AsReadOnly();

		protected override bool HasDocumentCore(string docId) => Items.ContainsKey(docId);

		protected override ReadOnlyCollection<CreateDocumentRequestItem> GetDocumentsWithoutIdCore() => DocumentsWithoutId.ToList().AsReadOnly();

		protected override string GetServerIdCore() => m_serverId;

		protected override void SetServerIdCore(string serverId) => m_serverId = serverId;

		protected override string GetClientIdCore() => m_clientId;

		protected override void SetClientIdCore(string clientId) => m_clientId = clientId;

		protected override string GetMilestoneCore() => m_milestone;

		protected override void SetMilestoneCore(string milestone) => m_milestone = milestone;

		protected override string GetServerRevisionCore() => m_serverRevision;

		protected override void SetServerRevisionCore(string serverRevision) => m_serverRevision = serverRevision;

		string m_serverId;
		string m_clientId;
		string m_milestone;
		string m_serverRevision;
	}
}
