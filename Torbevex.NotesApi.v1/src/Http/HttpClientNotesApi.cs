using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Facility.Core.Http;

namespace Torbevex.NotesApi.v1.Http
{
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class HttpClientNotesApi : HttpClientService, INotesApi
	{
		/// <summary>
		/// Creates an <c>HttpClientService</c> for the service.
		/// </summary>
		public HttpClientNotesApi(HttpClientServiceSettings settings = null)
			: base(settings, new Uri("https://notesapi.example/v1"))
		{
		}

		public Task<ServiceResult<GetNotesResponseDto>> GetNotesAsync(GetNotesRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<GetNotesRequestDto, GetNotesResponseDto>(NotesApiHttpMapping.GetNotesMapping, request, cancellationToken);
		public Task<ServiceResult<FindNotesResponseDto>> FindNotesAsync(FindNotesRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<FindNotesRequestDto, FindNotesResponseDto>(NotesApiHttpMapping.FindNotesMapping, request, cancellationToken);
		public Task<ServiceResult<CreateNotesResponseDto>> CreateNotesAsync(CreateNotesRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<CreateNotesRequestDto, CreateNotesResponseDto>(NotesApiHttpMapping.CreateNotesMapping, request, cancellationToken);
		public Task<ServiceResult<EditNotesResponseDto>> EditNotesAsync(EditNotesRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<EditNotesRequestDto, EditNotesResponseDto>(NotesApiHttpMapping.EditNotesMapping, request, cancellationToken);
		public Task<ServiceResult<GetNotebooksResponseDto>> GetNotebooksAsync(GetNotebooksRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<GetNotebooksRequestDto, GetNotebooksResponseDto>(NotesApiHttpMapping.GetNotebooksMapping, request, cancellationToken);
		public Task<ServiceResult<FindNotebooksResponseDto>> FindNotebooksAsync(FindNotebooksRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<FindNotebooksRequestDto, FindNotebooksResponseDto>(NotesApiHttpMapping.FindNotebooksMapping, request, cancellationToken);
		public Task<ServiceResult<CreateNotebooksResponseDto>> CreateNotebooksAsync(CreateNotebooksRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<CreateNotebooksRequestDto, CreateNotebooksResponseDto>(NotesApiHttpMapping.CreateNotebooksMapping, request, cancellationToken);
		public Task<ServiceResult<EditNotebooksResponseDto>> EditNotebooksAsync(EditNotebooksRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<EditNotebooksRequestDto, EditNotebooksResponseDto>(NotesApiHttpMapping.EditNotebooksMapping, request, cancellationToken);
		public Task<ServiceResult<GetNotesMarkupResponseDto>> GetNotesMarkupAsync(GetNotesMarkupRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<GetNotesMarkupRequestDto, GetNotesMarkupResponseDto>(NotesApiHttpMapping.GetNotesMarkupMapping, request, cancellationToken);
		public Task<ServiceResult<GetNoteStyleStatusesResponseDto>> GetNoteStyleStatusesAsync(GetNoteStyleStatusesRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<GetNoteStyleStatusesRequestDto, GetNoteStyleStatusesResponseDto>(NotesApiHttpMapping.GetNoteStyleStatusesMapping, request, cancellationToken);
		public Task<ServiceResult<ChangeNoteStylesResponseDto>> ChangeNoteStylesAsync(ChangeNoteStylesRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<ChangeNoteStylesRequestDto, ChangeNoteStylesResponseDto>(NotesApiHttpMapping.ChangeNoteStylesMapping, request, cancellationToken);
		public Task<ServiceResult<AutocompleteTagsResponseDto>> AutocompleteTagsAsync(AutocompleteTagsRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<AutocompleteTagsRequestDto, AutocompleteTagsResponseDto>(NotesApiHttpMapping.AutocompleteTagsMapping, request, cancellationToken);
		public Task<ServiceResult<GetSyncServerInfoResponseDto>> GetSyncServerInfoAsync(GetSyncServerInfoRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<GetSyncServerInfoRequestDto, GetSyncServerInfoResponseDto>(NotesApiHttpMapping.GetSyncServerInfoMapping, request, cancellationToken);
		public Task<ServiceResult<CreateSyncItemsResponseDto>> CreateSyncItemsAsync(CreateSyncItemsRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<CreateSyncItemsRequestDto, CreateSyncItemsResponseDto>(NotesApiHttpMapping.CreateSyncItemsMapping, request, cancellationToken);
		public Task<ServiceResult<GetSyncItemsResponseDto>> GetSyncItemsAsync(GetSyncItemsRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<GetSyncItemsRequestDto, GetSyncItemsResponseDto>(NotesApiHttpMapping.GetSyncItemsMapping, request, cancellationToken);
		public Task<ServiceResult<SyncUpResponseDto>> SyncUpAsync(SyncUpRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<SyncUpRequestDto, SyncUpResponseDto>(NotesApiHttpMapping.SyncUpMapping, request, cancellationToken);
		public Task<ServiceResult<SyncDownResponseDto>> SyncDownAsync(SyncDownRequestDto request, CancellationToken cancellationToken) => TrySendRequestAsync<SyncDownRequestDto, SyncDownResponseDto>(NotesApiHttpMapping.SyncDownMapping, request, cancellationToken);
	}
}
