using System;
using System.CodeDom.Compiler;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Facility.Core.Http;

namespace Torbevex.NotesApi.v1.Http
{
	/// <summary>
	/// Handles HTTP requests for Notes API.
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed class NotesApiHttpHandler : ServiceHttpHandler
	{
		/// <summary>
		/// Creates an HTTP handler for the service.
		/// </summary>
		public NotesApiHttpHandler(INotesApi service, ServiceHttpHandlerSettings settings = null)
			: base(settings)
		{
			m_service = service ?? throw new ArgumentNullException(nameof(service));
		}

		/// <summary>
		/// Creates an HTTP handler for the service.
		/// </summary>
		/// <remarks>
		/// <paramref name="getService"/> may throw or return <c>null</c>, in which case the response will contain a 500 InternalServerError HTTP status.
		/// </remarks>
		public NotesApiHttpHandler(Func<HttpRequestMessage, INotesApi> getService, ServiceHttpHandlerSettings settings = null)
			: base(settings)
		{
			m_getService = getService ?? throw new ArgumentNullException(nameof(getService));
		}

		/// <summary>
		/// Attempts to handles an HTTP request.
		/// </summary>
		public override async Task<HttpResponseMessage> TryHandleHttpRequestAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return
				await AdaptTask(TryHandleAutocompleteTagsAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleCreateNotebooksAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleEditNotebooksAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleFindNotebooksAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleGetNotebooksAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleCreateNotesAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleEditNotesAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleFindNotesAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleGetNotesAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleGetNotesMarkupAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleChangeNoteStylesAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleGetNoteStyleStatusesAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleGetSyncServerInfoAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleCreateSyncItemsAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleSyncDownAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleGetSyncItemsAsync(httpRequest, cancellationToken)).ConfigureAwait(true) ??
				await AdaptTask(TryHandleSyncUpAsync(httpRequest, cancellationToken)).ConfigureAwait(true);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for GetNotes.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleGetNotesAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.GetNotesMapping,
				httpRequest,
				GetService(httpRequest).GetNotesAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for FindNotes.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleFindNotesAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.FindNotesMapping,
				httpRequest,
				GetService(httpRequest).FindNotesAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for CreateNotes.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleCreateNotesAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.CreateNotesMapping,
				httpRequest,
				GetService(httpRequest).CreateNotesAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for EditNotes.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleEditNotesAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.EditNotesMapping,
				httpRequest,
				GetService(httpRequest).EditNotesAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for GetNotebooks.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleGetNotebooksAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.GetNotebooksMapping,
				httpRequest,
				GetService(httpRequest).GetNotebooksAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for FindNotebooks.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleFindNotebooksAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.FindNotebooksMapping,
				httpRequest,
				GetService(httpRequest).FindNotebooksAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for CreateNotebooks.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleCreateNotebooksAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.CreateNotebooksMapping,
				httpRequest,
				GetService(httpRequest).CreateNotebooksAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for EditNotebooks.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleEditNotebooksAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.EditNotebooksMapping,
				httpRequest,
				GetService(httpRequest).EditNotebooksAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for GetNotesMarkup.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleGetNotesMarkupAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.GetNotesMarkupMapping,
				httpRequest,
				GetService(httpRequest).GetNotesMarkupAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for GetNoteStyleStatuses.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleGetNoteStyleStatusesAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.GetNoteStyleStatusesMapping,
				httpRequest,
				GetService(httpRequest).GetNoteStyleStatusesAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for ChangeNoteStyles.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleChangeNoteStylesAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.ChangeNoteStylesMapping,
				httpRequest,
				GetService(httpRequest).ChangeNoteStylesAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for AutocompleteTags.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleAutocompleteTagsAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.AutocompleteTagsMapping,
				httpRequest,
				GetService(httpRequest).AutocompleteTagsAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for GetSyncServerInfo.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleGetSyncServerInfoAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.GetSyncServerInfoMapping,
				httpRequest,
				GetService(httpRequest).GetSyncServerInfoAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for CreateSyncItems.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleCreateSyncItemsAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.CreateSyncItemsMapping,
				httpRequest,
				GetService(httpRequest).CreateSyncItemsAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for GetSyncItems.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleGetSyncItemsAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.GetSyncItemsMapping,
				httpRequest,
				GetService(httpRequest).GetSyncItemsAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for SyncUp.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleSyncUpAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.SyncUpMapping,
				httpRequest,
				GetService(httpRequest).SyncUpAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Attempts to handle an HTTP request for SyncDown.
		/// </summary>
		public Task<HttpResponseMessage> TryHandleSyncDownAsync(HttpRequestMessage httpRequest, CancellationToken cancellationToken)
		{
			return TryHandleServiceMethodAsync(
				NotesApiHttpMapping.SyncDownMapping,
				httpRequest,
				GetService(httpRequest).SyncDownAsync,
				cancellationToken
			);
		}

		/// <summary>
		/// Gets the corresponding HTTP status code, if any, for custom errors.
		/// </summary>
		protected override HttpStatusCode? TryGetCustomHttpStatusCode(string errorCode)
		{
			return HttpSyncErrors.TryGetHttpStatusCode(errorCode);
		}

		private INotesApi GetService(HttpRequestMessage httpRequest)
		{
			return m_service ?? m_getService(httpRequest);
		}

		private readonly INotesApi m_service;
		private readonly Func<HttpRequestMessage, INotesApi> m_getService;
	}
}
