using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.v1;

namespace Backend.Tests.Sync
{
	/// <summary>
	/// An in-memory Facility sync server for notes sync items: an upload based on the current revision (or a new item)
	/// is stored under the next revision, any other is a conflict; upload results come with the next sync down.
	/// </summary>
	sealed class MemoryFacilitySyncApi : IFacilitySyncApi
	{
		public Dictionary<string, SyncItemDto> Items { get; } = new Dictionary<string, SyncItemDto>();

		public long Revision { get; set; }

		public Task<ServiceResult<IFacilityGetSyncServerInfoResponseDto>> GetSyncServerInfoAsync(FacilitySyncClientInfo clientInfo, CancellationToken cancellationToken) =>
			Task.FromResult(ServiceResult.Success<IFacilityGetSyncServerInfoResponseDto>(new GetSyncServerInfoResponseDto { ServerId = "server1" }));

		public Task<ServiceResult<IFacilityGetSyncItemsResponseDto>> GetSyncItemsAsync(FacilitySyncClientInfo clientInfo, IEnumerable<string> itemIds, CancellationToken cancellationToken) =>
			Task.FromResult(ServiceResult.Success<IFacilityGetSyncItemsResponseDto>(new GetSyncItemsResponseDto
			{
				Results = itemIds.Select(id => Items.TryGetValue(id, out var item) ? ServiceResult.Success(item) : ServiceResult.Failure<SyncItemDto>(ServiceErrors.CreateNotFound())).ToList(),
			}));

		public Task<ServiceResult<IFacilityCreateSyncItemsResponseDto>> CreateSyncItemsAsync(FacilitySyncClientInfo clientInfo, IEnumerable<IFacilitySyncItemDto> items, CancellationToken cancellationToken) =>
			Task.FromResult(ServiceResult.Success<IFacilityCreateSyncItemsResponseDto>(new CreateSyncItemsResponseDto
			{
				Results = items.Cast<SyncItemDto>().Select(x => ServiceResult.Success(Store(x))).ToList(),
			}));

		public Task<ServiceResult<IFacilitySyncUpResponseDto>> SyncUpAsync(FacilitySyncClientInfo clientInfo, IEnumerable<IFacilitySyncItemDto> items, CancellationToken cancellationToken)
		{
			var upload = new SyncUploadDto { UploadId = "upload" + (m_uploads.Count + 1) };
			var results = new List<SyncUploadItemDto>();
			foreach (SyncItemDto item in items)
			{
				if (Items.TryGetValue(item.Id, out var current) && current.Sync.RevisionNumber != item.Sync?.RevisionNumber)
					results.Add(new SyncUploadItemDto { ItemId = item.Id, Conflict = new SyncConflictDto { Recommended = current } });
				else
					results.Add(new SyncUploadItemDto { ItemId = item.Id, Success = new SyncSuccessDto { RevisionNumber = Store(item).Sync.RevisionNumber, Epoch = 1 } });
			}
			upload.Items = results;
			m_uploads.Add(upload);
			return Task.FromResult(ServiceResult.Success<IFacilitySyncUpResponseDto>(new SyncUpResponseDto { UploadId = upload.UploadId }));
		}

		public Task<ServiceResult<IFacilitySyncDownResponseDto>> SyncDownAsync(FacilitySyncClientInfo clientInfo, string since, CancellationToken cancellationToken)
		{
			long after = since == null ? 0 : long.Parse(since);
			var response = new SyncDownResponseDto
			{
				Milestone = Revision.ToString(),
				Items = Items.Values.Where(x => x.Sync.RevisionNumber > after).ToList(),
				Uploads = m_uploads.ToList(),
			};
			m_uploads.Clear();
			return Task.FromResult(ServiceResult.Success<IFacilitySyncDownResponseDto>(response));
		}

		public static SyncItemDto CreateNotebook(string id, string title, long? revision) => new SyncItemDto
		{
			Id = id,
			Sync = new SyncDataDto { Modified = "2026-01-02T03:04:05Z", RevisionNumber = revision },
			NotebookHeading = new NotebookHeadingDto { Title = title },
		};

		SyncItemDto Store(SyncItemDto item)
		{
			var stored = CreateNotebook(item.Id ?? "created" + (Revision + 1), item.NotebookHeading?.Title, ++Revision);
			Items[stored.Id] = stored;
			return stored;
		}

		readonly List<SyncUploadDto> m_uploads = new List<SyncUploadDto>();
	}

	/// <summary>
	/// An in-memory client store of notes sync items.
	/// </summary>
	sealed class MemoryFacilityRepository : IFacilitySyncClientRepository<SyncItemDto>
	{
		public Dictionary<string, SyncItemDto> Items { get; } = new Dictionary<string, SyncItemDto>();

		public HashSet<string> Modified { get; } = new HashSet<string>();

		public HashSet<string> SubmitErrors { get; } = new HashSet<string>();

		public Dictionary<FacilitySyncClientProperty, string> Properties { get; } = new Dictionary<FacilitySyncClientProperty, string>();

		public Dictionary<string, List<string>> Uploads { get; } = new Dictionary<string, List<string>>();

		public int FinishedCount { get; private set; }

		public string ShortName => "Notes";

		public int ApiSchema => 1;

		public event EventHandler<FacilitySyncItemChangeEventArgs> ItemChanged;

		public void Change(SyncItemDto item)
		{
			Items[item.Id] = item;
			Modified.Add(item.Id);
			ItemChanged?.Invoke(this, new FacilitySyncItemChangeEventArgs(true, false));
		}

		public bool IsValidSyncId(string syncId) => !string.IsNullOrEmpty(syncId);

		public string GetParentItemId(string childItemId) => null;

		public Dictionary<string, SyncItemDto> NeededItems { get; } = new Dictionary<string, SyncItemDto>();

		public Dictionary<string, string> CreatedIds { get; } = new Dictionary<string, string>();

		public Task<IReadOnlyDictionary<string, SyncItemDto>> GetNeededSyncItemsAsync(CancellationToken cancellationToken) =>
			Task.FromResult<IReadOnlyDictionary<string, SyncItemDto>>(NeededItems.ToDictionary(x => x.Key, x => x.Value));

		public Task UpdateNeededSyncItemsAsync(IReadOnlyDictionary<string, SyncItemDto> syncItems, CancellationToken cancellationToken)
		{
			foreach (var pair in syncItems)
			{
				NeededItems.Remove(pair.Key);
				CreatedIds[pair.Key] = pair.Value.Id;
				Items[pair.Value.Id] = pair.Value;
			}
			return Task.CompletedTask;
		}

		public Task<IReadOnlyList<SyncItemDto>> GatherItemsToSubmitAsync(bool includeErrorItems, CancellationToken cancellationToken) =>
			Task.FromResult<IReadOnlyList<SyncItemDto>>(Items.Values.Where(x => Modified.Contains(x.Id) || (includeErrorItems && SubmitErrors.Contains(x.Id))).ToList());

		public Task<IReadOnlyList<string>> GetItemIdsWithDownloadErrorAsync(CancellationToken cancellationToken) =>
			Task.FromResult<IReadOnlyList<string>>(new string[0]);

		public Task<IReadOnlyList<SyncItemDto>> GetRequestedItemsAsync(IEnumerable<string> syncIds, CancellationToken cancellationToken) =>
			Task.FromResult<IReadOnlyList<SyncItemDto>>(syncIds.Where(Items.ContainsKey).Select(x => Items[x]).ToList());

		public Task MarkItemsAsSubmitErrorAsync(IEnumerable<string> syncIds, string uploadId, CancellationToken cancellationToken)
		{
			foreach (string id in syncIds)
			{
				Modified.Remove(id);
				SubmitErrors.Add(id);
			}
			return Task.CompletedTask;
		}

		public Task MarkItemsAsModifiedAfterEpochAsync(int? epoch, CancellationToken cancellationToken)
		{
			foreach (var item in Items.Values.Where(x => epoch == null || x.Sync?.Epoch > epoch))
				Modified.Add(item.Id);
			return Task.CompletedTask;
		}

		public Task<bool> HasItemsWithSubmitErrorAsync(CancellationToken cancellationToken) => Task.FromResult(SubmitErrors.Count != 0);

		public Task IntegrateItemAsync(SyncItemDto syncItem, string conflictUploadId, CancellationToken cancellationToken)
		{
			Items[syncItem.Id] = syncItem;
			Modified.Remove(syncItem.Id);
			return Task.CompletedTask;
		}

		public Task<bool> TryMarkItemAsSyncedAsync(string syncId, long revisionNumber, int epoch, string successUploadId, CancellationToken cancellationToken)
		{
			if (!Items.TryGetValue(syncId, out var item))
				return Task.FromResult(false);
			item.Sync = new SyncDataDto { Modified = item.Sync?.Modified, RevisionNumber = revisionNumber, Epoch = epoch };
			Modified.Remove(syncId);
			return Task.FromResult(true);
		}

		public Task SyncFinishedAsync(CancellationToken cancellationToken)
		{
			FinishedCount++;
			return Task.CompletedTask;
		}

		public Task StoreUploadAsync(string uploadId, IEnumerable<string> syncIds, DateTime utcDateTime, CancellationToken cancellationToken)
		{
			Uploads[uploadId] = syncIds.ToList();
			return Task.CompletedTask;
		}

		public Task DeleteUploadAsync(string uploadId, CancellationToken cancellationToken)
		{
			Uploads.Remove(uploadId);
			return Task.CompletedTask;
		}

		public Task<IReadOnlyList<string>> GetUploadIdsAsync(DateTime? olderThanUtcDateTime, CancellationToken cancellationToken) =>
			Task.FromResult<IReadOnlyList<string>>(Uploads.Keys.ToList());

		public Task<string> GetPropertyAsync(FacilitySyncClientProperty property, CancellationToken cancellationToken) =>
			Task.FromResult(Properties.TryGetValue(property, out string value) ? value : null);

		public Task SetPropertyAsync(FacilitySyncClientProperty property, string value, CancellationToken cancellationToken)
		{
			Properties[property] = value;
			return Task.CompletedTask;
		}
	}
}
