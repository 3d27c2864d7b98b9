/*
 * Seventeen names cover notes, notebooks, markup, note styles, tag autocomplete and sync, each
 * forwarded with its request JSON to XamarinApiUtility together with the matching INotesApi method
 * and a cancellation token. The token comes from one CancellationTokenSource owned by the
 * instance, so a single Dispose cancels every call it has started. INotesApi is wrapped in a Lazy,
 * resolved only on the first recognised name and then reused.
 */
using Torbevex.NotesApi.v1;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Shared.Api.Resources
{
	/// <summary>
	/// Dispatches the Notes API methods to INotesApi by name.
	/// </summary>
	public sealed class NotesApiCaller : IXamarinApiCaller
	{
		/// <summary>
		/// The Lazy is kept as given; m_api.Value is read only inside a matched case.
		/// </summary>
		public NotesApiCaller(Lazy<INotesApi> api)
		{
			m_api = api;
		}

		/// <summary>
		/// Name returns the static ApiName, the same string used in the error message below.
		/// </summary>
		public string Name => ApiName;

		public Task<string> ExecuteMethodAsync(string name, string requestJson)
		{
			// Read before the switch, so even an unknown name touches the source; after Dispose
			// this read throws ObjectDisposedException instead of the InvalidOperationException
			// below.
			var cancellationToken = m_cancellationTokenSource.Token;
			// Matching is exact and case-sensitive: "syncUp" goes to SyncUpAsync and "syncDown" to
			// SyncDownAsync, while "SyncUp" matches neither.
			switch (name)
			{
			case "getNotes":
				return XamarinApiUtility.ExecuteMethodAsync<GetNotesRequestDto, GetNotesResponseDto>(m_api.Value.GetNotesAsync, requestJson, cancellationToken);
			case "findNotes":
				return XamarinApiUtility.ExecuteMethodAsync<FindNotesRequestDto, FindNotesResponseDto>(m_api.Value.FindNotesAsync, requestJson, cancellationToken);
			case "createNotes":
				return XamarinApiUtility.ExecuteMethodAsync<CreateNotesRequestDto, CreateNotesResponseDto>(m_api.Value.CreateNotesAsync, requestJson, cancellationToken);
			case "editNotes":
				return XamarinApiUtility.ExecuteMethodAsync<EditNotesRequestDto, EditNotesResponseDto>(m_api.Value.EditNotesAsync, requestJson, cancellationToken);
			case "getNotebooks":
				return XamarinApiUtility.ExecuteMethodAsync<GetNotebooksRequestDto, GetNotebooksResponseDto>(m_api.Value.GetNotebooksAsync, requestJson, cancellationToken);
			case "findNotebooks":
				return XamarinApiUtility.ExecuteMethodAsync<FindNotebooksRequestDto, FindNotebooksResponseDto>(m_api.Value.FindNotebooksAsync, requestJson, cancellationToken);
			case "createNotebooks":
				return XamarinApiUtility.ExecuteMethodAsync<CreateNotebooksRequestDto, CreateNotebooksResponseDto>(m_api.Value.CreateNotebooksAsync, requestJson, cancellationToken);
			case "editNotebooks":
				return XamarinApiUtility.ExecuteMethodAsync<EditNotebooksRequestDto, EditNotebooksResponseDto>(m_api.Value.EditNotebooksAsync, requestJson, cancellationToken);
			// getNotesMarkup goes to this API's GetNotesMarkupAsync; the similarly named
			// generateNotesMarkup is served by MarkupApiCaller, not here.
			case "getNotesMarkup":
				return XamarinApiUtility.ExecuteMethodAsync<GetNotesMarkupRequestDto, GetNotesMarkupResponseDto>(m_api.Value.GetNotesMarkupAsync, requestJson, cancellationToken);
			case "getNoteStyleStatuses":
				return XamarinApiUtility.ExecuteMethodAsync<GetNoteStyleStatusesRequestDto, GetNoteStyleStatusesResponseDto>(m_api.Value.GetNoteStyleStatusesAsync, requestJson, cancellationToken);
			case "changeNoteStyles":
				return XamarinApiUtility.ExecuteMethodAsync<ChangeNoteStylesRequestDto, ChangeNoteStylesResponseDto>(m_api.Value.ChangeNoteStylesAsync, requestJson, cancellationToken);
			case "autocompleteTags":
				return XamarinApiUtility.ExecuteMethodAsync<AutocompleteTagsRequestDto, AutocompleteTagsResponseDto>(m_api.Value.AutocompleteTagsAsync, requestJson, cancellationToken);
			case "getSyncServerInfo":
				return XamarinApiUtility.ExecuteMethodAsync<GetSyncServerInfoRequestDto, GetSyncServerInfoResponseDto>(m_api.Value.GetSyncServerInfoAsync, requestJson, cancellationToken);
			case "createSyncItems":
				return XamarinApiUtility.ExecuteMethodAsync<CreateSyncItemsRequestDto, CreateSyncItemsResponseDto>(m_api.Value.CreateSyncItemsAsync, requestJson, cancellationToken);
			case "getSyncItems":
				return XamarinApiUtility.ExecuteMethodAsync<GetSyncItemsRequestDto, GetSyncItemsResponseDto>(m_api.Value.GetSyncItemsAsync, requestJson, cancellationToken);
			case "syncUp":
				return XamarinApiUtility.ExecuteMethodAsync<SyncUpRequestDto, SyncUpResponseDto>(m_api.Value.SyncUpAsync, requestJson, cancellationToken);
			case "syncDown":
				return XamarinApiUtility.ExecuteMethodAsync<SyncDownRequestDto, SyncDownResponseDto>(m_api.Value.SyncDownAsync, requestJson, cancellationToken);
			}

			// Any other name throws synchronously.
			throw new InvalidOperationException("Missing " + ApiName + " method: " + name);
		}

		/// <summary>
		/// Cancel comes first because a disposed source can no longer be cancelled; calls already
		/// running see their token cancelled.
		/// </summary>
		public void Dispose()
		{
			m_cancellationTokenSource.Cancel();
			m_cancellationTokenSource.Dispose();
		}

		public static string ApiName = "NotesApi";

		/// <summary>
		/// Shared by all dispatches, so every name resolved through this caller reaches the same
		/// INotesApi instance.
		/// </summary>
		private readonly Lazy<INotesApi> m_api;
		private readonly CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
	}
}
