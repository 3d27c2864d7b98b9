// Part of the stand-in servers (stubs/Servers), standing in for the notes sync web service: the five sync methods
// of Torbevex.NotesApi.v1's INotesApi over one user's notes in memory, served through Torbevex.NotesApi.v1's NotesApiHttpHandler. The other notes
// methods (search, markup, styles) belong to the full notes server and are refused.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Newtonsoft.Json.Linq;
using Torbevex.NotesApi.v1;

namespace Servers
{
	public sealed class NotesSyncService : INotesApi
	{
		public NotesSyncService(UserData user) => m_user = user;

		public Task<ServiceResult<GetSyncServerInfoResponseDto>> GetSyncServerInfoAsync(GetSyncServerInfoRequestDto request, CancellationToken cancellationToken) =>
			Task.FromResult(ServiceResult.Success(new GetSyncServerInfoResponseDto { ServerId = Store.ServerId, Previous = Array.Empty<SyncServerInfoDto>() }));

		/// <summary>
		/// Gives each new document (a note or notebook heading without an id) an id and stores its heading.
		/// </summary>
		public Task<ServiceResult<CreateSyncItemsResponseDto>> CreateSyncItemsAsync(CreateSyncItemsRequestDto request, CancellationToken cancellationToken)
		{
			if (request.ServerId != Store.ServerId)
				return Task.FromResult(ServiceResult.Failure<CreateSyncItemsResponseDto>(SyncErrors.CreateWrongServerId()));
			var results = new List<ServiceResult<SyncItemDto>>();
			foreach (var item in request.Items ?? Array.Empty<SyncItemDto>())
			{
				var kind = item?.NoteHeading != null ? SyncItemKind.NoteHeading : item?.NotebookHeading != null ? SyncItemKind.NotebookHeading : default(SyncItemKind?);
				if (kind == null)
				{
					results.Add(ServiceResult.Failure(SyncErrors.CreateInvalidItem("Only note and notebook headings create documents.")));
					continue;
				}
				item.Id = new SyncId(Guid.NewGuid().ToString("N"), kind.Value).ToString();
				item.Sync = new SyncDataDto { Modified = Now(), User = UserId };
				if (item.NoteHeading != null)
					item.NoteHeading.CreatedBy = item.NoteHeading.CreatedBy ?? UserId;
				else
					item.NotebookHeading.CreatedBy = item.NotebookHeading.CreatedBy ?? UserId;
				results.Add(ServiceResult.Success(Store.Add(item, request.ClientId)));
			}
			return Task.FromResult(ServiceResult.Success(new CreateSyncItemsResponseDto { Results = results }));
		}

		public Task<ServiceResult<GetSyncItemsResponseDto>> GetSyncItemsAsync(GetSyncItemsRequestDto request, CancellationToken cancellationToken)
		{
			var results = (request.ItemIds ?? Array.Empty<string>())
				.Select(id => Store.TryGet(id) is SyncItemDto item ? ServiceResult.Success(item) : ServiceResult.Failure<SyncItemDto>(ServiceErrors.CreateNotFound("No item " + id + ".")))
				.ToList();
			return Task.FromResult(ServiceResult.Success(new GetSyncItemsResponseDto { Results = results }));
		}

		/// <summary>
		/// Stores the items; an uploaded heading leaves out what was fixed when its document was made (creation date,
		/// external id, creator, import id), so those are kept from the stored heading.
		/// </summary>
		public Task<ServiceResult<SyncUpResponseDto>> SyncUpAsync(SyncUpRequestDto request, CancellationToken cancellationToken)
		{
			if (request.ServerId != Store.ServerId)
				return Task.FromResult(ServiceResult.Failure<SyncUpResponseDto>(SyncErrors.CreateWrongServerId()));
			foreach (var item in request.Items ?? Array.Empty<SyncItemDto>())
			{
				var stored = Store.TryGet(item?.Id);
				if (stored?.NoteHeading != null && item.NoteHeading != null)
					item.NoteHeading = KeepStoredValues(stored.NoteHeading, item.NoteHeading);
				if (stored?.NotebookHeading != null && item.NotebookHeading != null)
					item.NotebookHeading = KeepStoredValues(stored.NotebookHeading, item.NotebookHeading);
			}
			return Task.FromResult(ServiceResult.Success(new SyncUpResponseDto { UploadId = Store.Upload(request.ClientId, request.Items) }));
		}

		/// <summary>
		/// The items other clients stored since the milestone, and the outcomes of this client's uploads.
		/// </summary>
		public Task<ServiceResult<SyncDownResponseDto>> SyncDownAsync(SyncDownRequestDto request, CancellationToken cancellationToken)
		{
			if (request.ServerId != Store.ServerId)
				return Task.FromResult(ServiceResult.Failure<SyncDownResponseDto>(SyncErrors.CreateWrongServerId()));
			var uploads = Store.TakeUploads(request.ClientId);
			var changes = Store.GetChanges(request.Since, request.ClientId);
			return Task.FromResult(ServiceResult.Success(new SyncDownResponseDto
			{
				Milestone = changes.Milestone,
				Partial = false,
				Items = changes.Items,
				Uploads = uploads.Select(upload => new SyncUploadDto
				{
					UploadId = upload.Key,
					Items = upload.Value.Select(x => new SyncUploadItemDto
					{
						ItemId = x.Id,
						Success = x.Revision == null ? null : new SyncSuccessDto { RevisionNumber = x.Revision, Epoch = Store.Epoch },
						Conflict = x.Current == null ? null : new SyncConflictDto { Recommended = x.Current },
						Error = x.Error == null ? null : SyncErrors.CreateInvalidItem(x.Error),
					}).ToList(),
				}).ToList(),
			}));
		}

		public Task<ServiceResult<GetNotesResponseDto>> GetNotesAsync(GetNotesRequestDto request, CancellationToken cancellationToken) => NotServed<GetNotesResponseDto>();

		public Task<ServiceResult<FindNotesResponseDto>> FindNotesAsync(FindNotesRequestDto request, CancellationToken cancellationToken) => NotServed<FindNotesResponseDto>();

		public Task<ServiceResult<CreateNotesResponseDto>> CreateNotesAsync(CreateNotesRequestDto request, CancellationToken cancellationToken) => NotServed<CreateNotesResponseDto>();

		public Task<ServiceResult<EditNotesResponseDto>> EditNotesAsync(EditNotesRequestDto request, CancellationToken cancellationToken) => NotServed<EditNotesResponseDto>();

		public Task<ServiceResult<GetNotebooksResponseDto>> GetNotebooksAsync(GetNotebooksRequestDto request, CancellationToken cancellationToken) => NotServed<GetNotebooksResponseDto>();

		public Task<ServiceResult<FindNotebooksResponseDto>> FindNotebooksAsync(FindNotebooksRequestDto request, CancellationToken cancellationToken) => NotServed<FindNotebooksResponseDto>();

		public Task<ServiceResult<CreateNotebooksResponseDto>> CreateNotebooksAsync(CreateNotebooksRequestDto request, CancellationToken cancellationToken) => NotServed<CreateNotebooksResponseDto>();

		public Task<ServiceResult<EditNotebooksResponseDto>> EditNotebooksAsync(EditNotebooksRequestDto request, CancellationToken cancellationToken) => NotServed<EditNotebooksResponseDto>();

		public Task<ServiceResult<GetNotesMarkupResponseDto>> GetNotesMarkupAsync(GetNotesMarkupRequestDto request, CancellationToken cancellationToken) => NotServed<GetNotesMarkupResponseDto>();

		public Task<ServiceResult<GetNoteStyleStatusesResponseDto>> GetNoteStyleStatusesAsync(GetNoteStyleStatusesRequestDto request, CancellationToken cancellationToken) => NotServed<GetNoteStyleStatusesResponseDto>();

		public Task<ServiceResult<ChangeNoteStylesResponseDto>> ChangeNoteStylesAsync(ChangeNoteStylesRequestDto request, CancellationToken cancellationToken) => NotServed<ChangeNoteStylesResponseDto>();

		public Task<ServiceResult<AutocompleteTagsResponseDto>> AutocompleteTagsAsync(AutocompleteTagsRequestDto request, CancellationToken cancellationToken) => NotServed<AutocompleteTagsResponseDto>();

		/// <summary>
		/// The uploaded value, with the stored value for each field it leaves out.
		/// </summary>
		internal static T KeepStoredValues<T>(T stored, T uploaded)
		{
			var merged = (JObject) ServiceJsonUtility.ToJToken(stored);
			merged.Merge(ServiceJsonUtility.ToJToken(uploaded), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace, MergeNullValueHandling = MergeNullValueHandling.Ignore });
			return ServiceJsonUtility.FromJToken<T>(merged);
		}

		internal static string Now() => DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);

		static Task<ServiceResult<T>> NotServed<T>() =>
			Task.FromResult(ServiceResult.Failure<T>(ServiceErrors.CreateInvalidRequest("The stand-in notes server serves only the sync methods.")));

		ItemSyncStore<SyncItemDto> Store => m_user.Notes;

		string UserId => m_user.User.UserId.ToString(CultureInfo.InvariantCulture);

		readonly UserData m_user;
	}
}
