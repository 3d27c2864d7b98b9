/*
 * Runs the notes API in-process on the client. Every request method forwards to one
 * CommonNotesApi, built with the Client kind over the configured repository. Saving the
 * word-number cache and marking all anchors for update go straight to the repository. The three
 * public events re-raise repository events with this object as the sender. Each event subscribes
 * to its repository event only when its first handler arrives, and detaches when its last handler
 * leaves.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.Core.Data;
using Torbevex.NotesApi.v1;
using Facility.Core;

namespace Torbevex.NotesApi.ClientCore
{
	/// <summary>
	/// An implementation of the Notes API that operates entirely on the client.
	/// </summary>
	public sealed class ClientNotesApi : INotesApiCore, INotesApi
	{
		/// <summary>
		/// Throws ArgumentNullException for null settings. Throws ArgumentException naming settings
		/// when Repository, LocaleManager or DigitalLibraryService is missing. Clock falls back to
		/// NotesApiClock.Default and the logging service to LoggingService.Default. CallerKind is
		/// passed through unchanged.
		/// </summary>
		public ClientNotesApi(ClientNotesApiSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException(nameof(settings));

			// The repository is kept in a field as well as passed to CommonNotesApi, because the
			// events and the two repository-only methods use it directly.
			m_repository = settings.Repository ?? throw new ArgumentException("Repository required.", nameof(settings));

			// The null checks inside the argument list run in order, so a missing LocaleManager is
			// reported before a missing DigitalLibraryService.
			m_commonNotesApi = new CommonNotesApi(NotesApiKind.Client, m_repository,
				settings.LocaleManager ?? throw new ArgumentException("LocaleManager required.", nameof(settings)),
				settings.DigitalLibraryService ?? throw new ArgumentException("DigitalLibraryService required.", nameof(settings)),
				settings.Clock ?? NotesApiClock.Default, settings.CallerKind, (settings.LoggingService ?? Libronix.Utility.Logging.LoggingService.Default).GetLogger(nameof(ClientNotesApi)));
		}

		/// <summary>
		/// Custom accessors keep the repository subscription tied to whether anyone is listening.
		/// While there are no handlers, the repository holds no delegate pointing back to this
		/// object.
		/// </summary>
		public event EventHandler<NotesApiDataChangeEventArgs> DataChanged
		{
			add
			{
				// Checked before adding the handler: a null delegate means this is the first
				// subscriber, so the repository event is attached exactly once.
				if (m_dataChanged == null)
					m_repository.ItemChanged += RepositoryItemChanged;

				m_dataChanged += value;
			}
			remove
			{
				// The handler is removed first. Only when that leaves the delegate empty is the
				// repository event detached. Any other order could detach while handlers remain.
				m_dataChanged -= value;

				if (m_dataChanged == null)
					m_repository.ItemChanged -= RepositoryItemChanged;
			}
		}

		/// <summary>
		/// Same lazy attach and detach pattern as DataChanged, applied to the repository's
		/// AnchorsUpdated event.
		/// </summary>
		public event EventHandler AnchorsUpdated
		{
			add
			{
				if (m_anchorsUpdated == null)
					m_repository.AnchorsUpdated += RepositoryAnchorsUpdated;

				m_anchorsUpdated += value;
			}
			remove
			{
				m_anchorsUpdated -= value;

				if (m_anchorsUpdated == null)
					m_repository.AnchorsUpdated -= RepositoryAnchorsUpdated;
			}
		}

		/// <summary>
		/// Same lazy attach and detach pattern, applied to the repository's NeedsCacheSave event.
		/// </summary>
		public event EventHandler NeedsCacheSave
		{
			add
			{
				if (m_needsCacheSave == null)
					m_repository.NeedsCacheSave += RepositoryNeedsCacheSave;

				m_needsCacheSave += value;
			}
			remove
			{
				m_needsCacheSave -= value;

				if (m_needsCacheSave == null)
					m_repository.NeedsCacheSave -= RepositoryNeedsCacheSave;
			}
		}

		/// <summary>
		/// Like every request method below, this awaits CommonNotesApi and returns its
		/// ServiceResult unchanged. ConfigureAwait(false) keeps the continuation off the caller's
		/// synchronization context.
		/// </summary>
		public async Task<ServiceResult<GetNotesResponseDto>> GetNotesAsync(GetNotesRequestDto request, CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.GetNotesAsync(request, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<FindNotesResponseDto>> FindNotesAsync(FindNotesRequestDto request, CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.FindNotesAsync(request, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<CreateNotesResponseDto>> CreateNotesAsync(CreateNotesRequestDto request, CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.CreateNotesAsync(request, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<EditNotesResponseDto>> EditNotesAsync(EditNotesRequestDto request, CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.EditNotesAsync(request, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<GetNotebooksResponseDto>> GetNotebooksAsync(GetNotebooksRequestDto request, CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.GetNotebooksAsync(request, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<FindNotebooksResponseDto>> FindNotebooksAsync(FindNotebooksRequestDto request, CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.FindNotebooksAsync(request, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<CreateNotebooksResponseDto>> CreateNotebooksAsync(CreateNotebooksRequestDto request, CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.CreateNotebooksAsync(request, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<EditNotebooksResponseDto>> EditNotebooksAsync(EditNotebooksRequestDto request, CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.EditNotebooksAsync(request, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<GetNotesMarkupResponseDto>> GetNotesMarkupAsync(GetNotesMarkupRequestDto request,
			CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.GetNotesMarkupAsync(request, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<GetNoteStyleStatusesResponseDto>> GetNoteStyleStatusesAsync(GetNoteStyleStatusesRequestDto request,
			CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.GetNoteStyleStatusesAsync(request, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<ChangeNoteStylesResponseDto>> ChangeNoteStylesAsync(ChangeNoteStylesRequestDto request,
			CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.ChangeNoteStylesAsync(request, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<AutocompleteTagsResponseDto>> AutocompleteTagsAsync(AutocompleteTagsRequestDto request, CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.AutocompleteTagsAsync(request, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<GetSyncServerInfoResponseDto>> GetSyncServerInfoAsync(GetSyncServerInfoRequestDto request, CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.GetSyncServerInfoAsync(request, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<CreateSyncItemsResponseDto>> CreateSyncItemsAsync(CreateSyncItemsRequestDto request, CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.CreateSyncItemsAsync(request, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<GetSyncItemsResponseDto>> GetSyncItemsAsync(GetSyncItemsRequestDto request, CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.GetSyncItemsAsync(request, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<SyncUpResponseDto>> SyncUpAsync(SyncUpRequestDto request, CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.SyncUpAsync(request, cancellationToken).ConfigureAwait(false);
		}

		public async Task<ServiceResult<SyncDownResponseDto>> SyncDownAsync(SyncDownRequestDto request, CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.SyncDownAsync(request, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// The int results of this method and the two anchor methods below come straight from
		/// CommonNotesApi.
		/// </summary>
		public async Task<int> UpdateCurrentResourcesAsync(CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.UpdateCurrentResourcesAsync(cancellationToken).ConfigureAwait(false);
		}

		public async Task<int> DetectAnchorsNeedingUpdateAsync(IReadOnlyList<string>? noteIds, CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.DetectAnchorsNeedingUpdateAsync(noteIds, cancellationToken).ConfigureAwait(false);
		}

		public async Task<int> UpdateAnchorsAsync(UpdateAnchorsSettings settings, CancellationToken cancellationToken)
		{
			return await m_commonNotesApi.UpdateAnchorsAsync(settings, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Saves the word-to-number cache.
		/// </summary>
		public async Task SaveWordNumberCacheAsync(CancellationToken cancellationToken)
		{
			// Bypasses CommonNotesApi and asks the repository to persist its cache.
			await m_repository.SaveCacheAsync(cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Marks all notes with active anchors as needing updates.
		/// </summary>
		/// <param name="cancellationToken">An optional cancellation token.</param>
		public async Task AllAnchorsNeedUpdateAsync(CancellationToken cancellationToken)
		{
			// Delegates to the repository rather than CommonNotesApi, unlike the anchor methods
			// above.
			await m_repository.AllAnchorsNeedUpdateAsync(cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// The repository's event args are cast to NotesApiDataChangeEventArgs. Any other
		/// FacilitySyncItemChangeEventArgs subtype would throw InvalidCastException here. The
		/// repository's sender is replaced with this.
		/// </summary>
		private void RepositoryItemChanged(object? sender, FacilitySyncItemChangeEventArgs args) => m_dataChanged?.Invoke(this, (NotesApiDataChangeEventArgs) args);
		private void RepositoryAnchorsUpdated(object? sender, EventArgs e) => m_anchorsUpdated?.Invoke(this, e);
		private void RepositoryNeedsCacheSave(object? sender, EventArgs e) => m_needsCacheSave?.Invoke(this, e);

		readonly INotesClientRepository m_repository;
		readonly CommonNotesApi m_commonNotesApi;

		/// <summary>
		/// These three delegates hold the outside subscribers. Whether each one is null decides if
		/// the matching repository event is attached.
		/// </summary>
		private EventHandler<NotesApiDataChangeEventArgs>? m_dataChanged;
		private EventHandler? m_anchorsUpdated;
		private EventHandler? m_needsCacheSave;
	}
}
