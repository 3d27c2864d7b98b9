/*
 * Serves the notebook, markup, style, tag and maintenance requests of the Notes API. It also holds
 * the constructor, shared helpers, limits and fields for the whole partial class. Public methods
 * first check the request and its limits, then call the repository, reporting each id's outcome
 * separately when a batch is allowed. Notebook creates and edits write a notebook heading sync
 * item and read the notebook back, while style changes go through the note edit path in one unit
 * of work. The sync methods always fail, and the three maintenance methods return counts rather
 * than service results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Libronix.Utility;
using Libronix.Utility.Logging;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// The rules behind the Notes API over an <see cref="INotesCommonRepository"/>: validation, notes and notebooks,
	/// search, markup, styles and tags. Notes are written as sync items, so every change is ready to sync.
	/// </summary>
	public sealed partial class CommonNotesApi
	{
		/// <summary>
		/// The repository, locale manager and library service are required, and a null clock falls
		/// back to NotesApiClock.Default. The repository's user id is rendered once, in the
		/// invariant culture, and stamped as creator and modifier on writes.
		/// </summary>
		public CommonNotesApi(NotesApiKind kind, INotesCommonRepository repository, NotesApiLocaleManager localeManager,
			INotesDigitalLibraryService digitalLibraryService, NotesApiClock clock, NotesApiCallerKind callerKind, Logger logger)
		{
			m_kind = kind;
			m_repository = repository ?? throw new ArgumentNullException(nameof(repository));
			m_localeManager = localeManager ?? throw new ArgumentNullException(nameof(localeManager));
			m_digitalLibraryService = digitalLibraryService ?? throw new ArgumentNullException(nameof(digitalLibraryService));
			m_clock = clock ?? NotesApiClock.Default;
			m_userIdAsString = repository.UserId.ToString(CultureInfo.InvariantCulture);
		}

		public async Task<ServiceResult<GetNotebooksResponseDto>> GetNotebooksAsync(GetNotebooksRequestDto request, CancellationToken cancellationToken)
		{
			// Ids take precedence over DocumentIds. A document id that parses as a GUID is
			// reformatted first.
			var ids = request?.Ids ?? (IReadOnlyList<string>) request?.DocumentIds?.Select(MapDocumentIdToNotebookId).ToList();
			if (ids is null || ids.Count == 0)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("ids"));
			if (ids.Count > c_maxIdCount)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"At most {c_maxIdCount} ids are allowed."));
			var fields = GetNotebookFields(request.NotebookFields);

			var results = new List<ServiceResult<NotebookDto>>();
			// Each id is looked up on its own, in request order, and a bad or missing id fails
			// only its own slot.
			foreach (var id in ids)
			{
				if (!NotesApiUtility.IsValidExternalId(id))
				{
					results.Add(ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Invalid notebook id '{id}'.")));
					continue;
				}
				// Passes false for the flag that CreateNotebookAsync and EditNotebookAsync set to
				// true when reading back their result.
				var response = await m_repository.GetNotebookAsync(id, fields, false, cancellationToken).ConfigureAwait(false);
				results.Add(response.IsNotebookMissing ? ServiceResult.Failure(CreateNotebookNotFound(id)) : ServiceResult.Success(response.Notebook));
			}
			return ServiceResult.Success(new GetNotebooksResponseDto { Results = results });
		}

		public async Task<ServiceResult<FindNotebooksResponseDto>> FindNotebooksAsync(FindNotebooksRequestDto request, CancellationToken cancellationToken)
		{
			if (request is null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Missing request."));
			if (request.Sort is { } sort && !sort.IsDefined())
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Invalid sort '{sort}'."));
			// A null limit passes this check and becomes c_defaultNotebookLimit below; 0 is
			// accepted.
			if (request.Limit < 0 || request.Limit > c_maxNotebookLimit)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Limit must be from 0 to {c_maxNotebookLimit}."));
			NotebookKey nextKey = null;
			if (request.Next != null)
			{
				// A next key must parse and must be of the kind matching this sort, "id" when no
				// sort is given, so a key from a different sort is rejected.
				nextKey = NotebookKey.TryParse(request.Next);
				if (nextKey is null || nextKey.Kind != GetNotebookKeyKind(request.Sort))
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid next key."));
			}

			// Trashed notebooks are left out unless asked for, and the locale comes from the
			// user's language.
			var response = await m_repository.FindNotebooksAsync(new FindNotebooksRequest
			{
				IsTrashed = request.IsTrashed ?? false,
				Limit = request.Limit ?? c_defaultNotebookLimit,
				NextKey = nextKey,
				Fields = GetNotebookFields(request.NotebookFields),
				Locale = m_localeManager.GetLocale(request.UserLanguage),
				Sort = request.Sort,
			}, cancellationToken).ConfigureAwait(false);

			// Next is given only when the repository reports a partial result.
			return ServiceResult.Success(new FindNotebooksResponseDto
			{
				Notebooks = response.Notebooks,
				More = response.Partial,
				Next = response.Partial ? response.NextKey?.ToString() : null,
			});
		}

		/// <summary>
		/// Notebooks take precedence over Operations, of which only each operation's notebook is
		/// used. A null entry is created as an empty notebook, which gets a generated id and the
		/// locale's default title. Each notebook is written directly through the repository, with
		/// no unit of work.
		/// </summary>
		public async Task<ServiceResult<CreateNotebooksResponseDto>> CreateNotebooksAsync(CreateNotebooksRequestDto request, CancellationToken cancellationToken)
		{
			var notebooks = request?.Notebooks ?? (IReadOnlyList<NotebookDto>) request?.Operations?.Select(x => x?.Notebook).ToList();
			if (notebooks is null || notebooks.Count == 0)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("notebooks"));
			if (notebooks.Count > c_maxCreateCount)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"At most {c_maxCreateCount} notebooks may be created at once."));
			var fields = GetNotebookFields(request.NotebookFields);
			var locale = m_localeManager.GetLocale(request.UserLanguage);

			var results = new List<ServiceResult<NotebookDto>>();
			foreach (var notebook in notebooks)
				results.Add(await CreateNotebookAsync(notebook ?? new NotebookDto(), fields, locale, cancellationToken).ConfigureAwait(false));
			return ServiceResult.Success(new CreateNotebooksResponseDto { Results = results });
		}

		/// <summary>
		/// Checks the shared operation once, then applies it to each id in order, giving one result
		/// per id.
		/// </summary>
		public async Task<ServiceResult<EditNotebooksResponseDto>> EditNotebooksAsync(EditNotebooksRequestDto request, CancellationToken cancellationToken)
		{
			if (request?.Ids is null || request.Ids.Count == 0)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("ids"));
			if (request.Ids.Count > c_maxIdCount)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"At most {c_maxIdCount} ids are allowed."));
			var operation = request.Operation;
			// The operation needs a notebook and at least one field, and only Title, IsTrashed and
			// IsDeleted may be set.
			if (operation?.Notebook is null || operation.FieldsToSet is null || operation.FieldsToSet.Count == 0)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("The operation must set at least one notebook field."));
			foreach (var field in operation.FieldsToSet)
			{
				if (field != NotebookField.Title && field != NotebookField.IsTrashed && field != NotebookField.IsDeleted)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"The field '{field}' cannot be set."));
			}
			// The title's format is checked once, trimmed; EditNotebookAsync makes it unique
			// separately for each notebook.
			if (operation.FieldsToSet.Contains(NotebookField.Title) && !IsValidNotebookTitle(operation.Notebook.Title))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid notebook title."));
			var fields = GetNotebookFields(request.NotebookFields);
			var locale = m_localeManager.GetLocale(request.UserLanguage);

			var results = new List<ServiceResult<NotebookDto>>();
			foreach (var id in request.Ids)
				results.Add(await EditNotebookAsync(id, operation, fields, locale, cancellationToken).ConfigureAwait(false));
			return ServiceResult.Success(new EditNotebooksResponseDto { Results = results });
		}

		/// <summary>
		/// Returns the places where notes mark up one resource version, either inside given ranges
		/// or stepping from a start offset, one page at a time.
		/// </summary>
		public async Task<ServiceResult<GetNotesMarkupResponseDto>> GetNotesMarkupAsync(GetNotesMarkupRequestDto request, CancellationToken cancellationToken)
		{
			var resource = request?.Resource;
			if (string.IsNullOrEmpty(resource?.Id) || string.IsNullOrEmpty(resource.Version))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("A resource id and version are required."));
			// Exactly one of the two is required: if both are null or both are set, the two sides
			// are equal and the request fails.
			if (request.Ranges is null == request.StartOffset is null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Either ranges or a start offset is required."));
			if (request.Ranges is { } checkRanges && checkRanges.Any(x => x?.Offset is null || x.Length is null || x.Offset < 0 || x.Length < 0))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Each range needs a non-negative offset and length."));
			// A null limit passes this check and becomes c_defaultMarkupLimit below.
			if (request.Limit < 1 || request.Limit > c_maxMarkupLimit)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Limit must be from 1 to {c_maxMarkupLimit}."));
			int? next = null;
			if (request.Next != null)
			{
				// NumberStyles.None accepts bare digits only, so "12" parses while "-1", "+12" or
				// " 12" fail. The key is the integer the previous response gave as Next.
				if (!int.TryParse(request.Next, NumberStyles.None, CultureInfo.InvariantCulture, out var nextValue))
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid next key."));
				next = nextValue;
			}

			int limit = request.Limit ?? c_defaultMarkupLimit;
			// Duplicate note fields are dropped, and null is passed on as null.
			var noteFields = request.NoteFields?.Distinct().ToList();
			var anchorSettings = NoteAnchorSettings.FromDto(request.AnchorSettings);
			GetNotesMarkupResponse response;
			if (request.Ranges is { } ranges)
			{
				// Given sources are used minus duplicates. Otherwise text ranges, references and
				// headwords are searched, or text ranges alone when milestones are excluded.
				var sources = request.Sources?.Distinct().ToList() ?? (request.ExcludeMilestones == true ?
					new List<NotesMarkupSource> { NotesMarkupSource.TextRange } :
					new List<NotesMarkupSource> { NotesMarkupSource.TextRange, NotesMarkupSource.Reference, NotesMarkupSource.Headword });
				// Each range becomes a (start, end) pair, with the end summed in long and capped
				// at int.MaxValue. For example, offset 2,000,000,000 with length 500,000,000 gives
				// end 2,147,483,647 instead of overflowing.
				var rangeTuples = ranges.Select(x => (x.Offset.Value, (int) Math.Min((long) x.Offset.Value + x.Length.Value, int.MaxValue))).ToList();
				response = await m_repository.GetNotesMarkupForRangesAsync(resource.Id, resource.Version, limit, next, rangeTuples, sources, noteFields, anchorSettings, cancellationToken).ConfigureAwait(false);
			}
			else
			{
				// Without ranges, the search steps from StartOffset, forward unless Backward is
				// true.
				response = await m_repository.GetSubsequentNotesMarkupAsync(resource.Id, resource.Version, limit, next, request.StartOffset.Value, request.Backward ?? false, noteFields, anchorSettings, cancellationToken).ConfigureAwait(false);
			}

			// Overflow is Both when a markup starts before and ends after, Start or End when only
			// one of those holds, and null when neither does.
			return ServiceResult.Success(new GetNotesMarkupResponseDto
			{
				Markups = response.Markups.Select(x => new NotesMarkupDto
				{
					Offset = x.Offset,
					Length = x.Length,
					NoteId = x.ExternalId,
					Overflow = x.StartsBefore ? (x.EndsAfter ? NotesMarkupOverflow.Both : NotesMarkupOverflow.Start) : x.EndsAfter ? NotesMarkupOverflow.End : (NotesMarkupOverflow?) null,
				}).ToList(),
				Notes = response.Notes,
				More = response.Partial,
				Next = response.Next?.ToString(CultureInfo.InvariantCulture),
			});
		}

		/// <summary>
		/// For each style, counts the notes that use it, in the order the repository returns them.
		/// </summary>
		public async Task<ServiceResult<GetNoteStyleStatusesResponseDto>> GetNoteStyleStatusesAsync(GetNoteStyleStatusesRequestDto request, CancellationToken cancellationToken)
		{
			if (request?.Styles is null || request.Styles.Count == 0)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("styles"));
			// Every style needs a defined indicator, color and highlight, and one bad style fails
			// the whole request.
			if (request.Styles.FirstOrDefault(x => !IsValidNoteStyle(x)) is { } invalidStyle || request.Styles.Any(x => x is null))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Each style needs a valid indicator, color and highlight."));

			var notesWithStyles = await m_repository.GetNotesWithNoteStylesAsync(request.Styles, cancellationToken).ConfigureAwait(false);
			return ServiceResult.Success(new GetNoteStyleStatusesResponseDto
			{
				Statuses = notesWithStyles.Select(x => new NoteStyleStatusDto { Style = x.Style, NoteCount = x.NoteIds.Count }).ToList(),
			});
		}

		/// <summary>
		/// Replaces each old style with its new one on every note that has it, all in one unit of
		/// work.
		/// </summary>
		public async Task<ServiceResult<ChangeNoteStylesResponseDto>> ChangeNoteStylesAsync(ChangeNoteStylesRequestDto request, CancellationToken cancellationToken)
		{
			if (request?.Changes is null || request.Changes.Count == 0)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("changes"));
			// A null change or an invalid old or new style fails the request before anything is
			// read.
			if (request.Changes.Any(x => x is null || !IsValidNoteStyle(x.Old) || !IsValidNoteStyle(x.New)))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Each change needs a valid old and new style."));

			// the notes are gathered for every change first, so a note changed by one change isn't changed again by a later one
			var notesWithStyles = await m_repository.GetNotesWithNoteStylesAsync(request.Changes.Select(x => x.Old).ToList(), cancellationToken).ConfigureAwait(false);
			using (var unitOfWork = await m_repository.StartUnitOfWorkAsync(cancellationToken).ConfigureAwait(false))
			{
				for (int index = 0; index < request.Changes.Count; index++)
				{
					var newStyle = request.Changes[index].New;
					// notesWithStyles[index] is taken to belong to Changes[index]. Each note gets
					// only a StyleToApply, and hidden notes are included.
					foreach (var noteId in notesWithStyles[index].NoteIds)
					{
						var result = await EditNoteAsync(unitOfWork, noteId, new NoteOperationDto { StyleToApply = newStyle }, includeHidden: true, cancellationToken).ConfigureAwait(false);
						// The first failure returns before FinishAsync, so the unit of work is
						// disposed without being finished.
						if (result.IsFailure)
							return ServiceResult.Failure(result.Error);
					}
				}
				await unitOfWork.FinishAsync(cancellationToken).ConfigureAwait(false);
			}
			return ServiceResult.Success(new ChangeNoteStylesResponseDto());
		}

		public async Task<ServiceResult<AutocompleteTagsResponseDto>> AutocompleteTagsAsync(AutocompleteTagsRequestDto request, CancellationToken cancellationToken)
		{
			// Only null text is refused; an empty string is passed on. The text is case-folded
			// before the search, and the limit defaults to c_defaultAutocompleteLimit.
			if (request?.Text is null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("text"));
			if (request.Limit < 1 || request.Limit > c_maxAutocompleteLimit)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Limit must be from 1 to {c_maxAutocompleteLimit}."));

			var tags = await m_repository.AutocompletePlainTagsAsync(StringUtility.FoldCase(request.Text), request.Limit ?? c_defaultAutocompleteLimit, cancellationToken).ConfigureAwait(false);
			return ServiceResult.Success(new AutocompleteTagsResponseDto
			{
				Tags = tags.Select(x => new NoteTagDto { Plain = new NoteTagPlainDto { Text = x } }).ToList(),
			});
		}

		/// <summary>
		/// Every sync method fails at once with an invalid-request error whose message depends on
		/// m_kind.
		/// </summary>
		public Task<ServiceResult<GetSyncServerInfoResponseDto>> GetSyncServerInfoAsync(GetSyncServerInfoRequestDto request, CancellationToken cancellationToken) =>
			Task.FromResult<ServiceResult<GetSyncServerInfoResponseDto>>(ServiceResult.Failure(CreateNotSyncServer()));

		public Task<ServiceResult<CreateSyncItemsResponseDto>> CreateSyncItemsAsync(CreateSyncItemsRequestDto request, CancellationToken cancellationToken) =>
			Task.FromResult<ServiceResult<CreateSyncItemsResponseDto>>(ServiceResult.Failure(CreateNotSyncServer()));

		public Task<ServiceResult<GetSyncItemsResponseDto>> GetSyncItemsAsync(GetSyncItemsRequestDto request, CancellationToken cancellationToken) =>
			Task.FromResult<ServiceResult<GetSyncItemsResponseDto>>(ServiceResult.Failure(CreateNotSyncServer()));

		public Task<ServiceResult<SyncUpResponseDto>> SyncUpAsync(SyncUpRequestDto request, CancellationToken cancellationToken) =>
			Task.FromResult<ServiceResult<SyncUpResponseDto>>(ServiceResult.Failure(CreateNotSyncServer()));

		public Task<ServiceResult<SyncDownResponseDto>> SyncDownAsync(SyncDownRequestDto request, CancellationToken cancellationToken) =>
			Task.FromResult<ServiceResult<SyncDownResponseDto>>(ServiceResult.Failure(CreateNotSyncServer()));

		/// <summary>
		/// Marks the current version of each resource that notes are anchored in; returns the number of versions changed.
		/// </summary>
		public async Task<int> UpdateCurrentResourcesAsync(CancellationToken cancellationToken)
		{
			var resourceIds = await m_repository.GetResourceIdsAsync(cancellationToken).ConfigureAwait(false);
			// With no resource ids there is nothing to ask the library service, so 0 is returned
			// at once.
			if (resourceIds.Count == 0)
				return 0;
			var versions = await m_digitalLibraryService.GetResourceVersionsAsync(resourceIds, cancellationToken).ConfigureAwait(false);
			// The library service's answers are passed to the repository as resource id and
			// version pairs.
			return await m_repository.SetCurrentResourceVersionsAsync(versions.Select(x => (x.ResourceId, x.ResourceVersion)).ToList(), cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Flags the notes (all when null) whose anchors point at a version that is no longer current; returns how many.
		/// </summary>
		public async Task<int> DetectAnchorsNeedingUpdateAsync(IReadOnlyList<string> noteIds, CancellationToken cancellationToken)
		{
			IReadOnlyList<long> noteRecordIds = null;
			// A null list means every note. An empty list, or one whose ids match no note, returns
			// 0 without calling the repository instead of passing it an empty list.
			if (noteIds != null)
			{
				if (noteIds.Count == 0)
					return 0;
				noteRecordIds = (await m_repository.GetNoteRecordIdsAsync(noteIds, cancellationToken).ConfigureAwait(false)).Values.ToList();
				if (noteRecordIds.Count == 0)
					return 0;
			}
			return await m_repository.DetectAnchorsNeedingUpdateAsync(noteRecordIds, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Rebuilds the anchor index of the flagged notes (optionally only the given ones, or one partition of them); returns how many.
		/// </summary>
		public async Task<int> UpdateAnchorsAsync(UpdateAnchorsSettings settings, CancellationToken cancellationToken)
		{
			// settings is required, and null throws.
			if (settings is null)
				throw new ArgumentNullException(nameof(settings));
			IReadOnlyList<long> noteRecordIds = null;
			// Unlike DetectAnchorsNeedingUpdateAsync, ids that match no notes are passed on as an
			// empty list rather than returning 0. The partition values go through unchanged.
			if (settings.NoteIds != null)
				noteRecordIds = (await m_repository.GetNoteRecordIdsAsync(settings.NoteIds, cancellationToken).ConfigureAwait(false)).Values.ToList();
			return await m_repository.UpdateAnchorsAsync(new UpdateAnchorsRepositorySettings
			{
				NoteIds = noteRecordIds,
				PartitionIndex = settings.PartitionIndex,
				PartitionCount = settings.PartitionCount,
			}, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Checks the id, import id and title, then writes a heading, updates it, and returns the
		/// notebook read back with the requested fields. A blank or missing title takes the
		/// locale's default. The trimmed title goes to the repository to be made unique, with null
		/// where EditNotebookAsync passes the notebook's record id.
		/// </summary>
		private async Task<ServiceResult<NotebookDto>> CreateNotebookAsync(NotebookDto notebook, ICollection<NotebookField> fields, NotesApiLocale locale, CancellationToken cancellationToken)
		{
			if (notebook.Id != null && !NotesApiUtility.IsValidExternalId(notebook.Id))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Invalid notebook id '{notebook.Id}'."));
			if (notebook.ImportId != null && !NotesApiUtility.IsValidImportId(notebook.ImportId))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid import id."));
			if (notebook.Title != null && !IsValidNotebookTitle(notebook.Title))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid notebook title."));
			var externalId = notebook.Id ?? NotesCoreUtility.CreateGuidString();
			// An id already in use is a conflict, even for a notebook found only with the flag
			// true.
			if (notebook.Id != null && !(await m_repository.GetNotebookAsync(externalId, null, true, cancellationToken).ConfigureAwait(false)).IsNotebookMissing)
				return ServiceResult.Failure(ServiceErrors.CreateConflict($"Notebook '{externalId}' already exists."));

			var title = await m_repository.GetUniqueNotebookTitleAsync(null, string.IsNullOrWhiteSpace(notebook.Title) ? locale.DefaultNotebookTitle : notebook.Title.Trim(), locale, cancellationToken).ConfigureAwait(false);
			var now = GetNow();
			var heading = new NotebookHeadingDto
			{
				ExternalId = externalId,
				Created = now,
				CreatedBy = m_userIdAsString,
				ImportId = notebook.ImportId,
				Title = title,
			};
			// The repository returns the new sync item, whose id the update below targets.
			var syncItem = await m_repository.CreateNotebookSyncItemAsync(heading, cancellationToken).ConfigureAwait(false);

			// the new row starts out deleted; this first local edit brings it to life with its title and trash state
			var updated = await m_repository.TryUpdateNotebookSyncItemAsync(new SyncItemDto
			{
				Id = syncItem.Id,
				Sync = new SyncDataDto { Modified = now, User = m_userIdAsString },
				NotebookHeading = new NotebookHeadingDto { Title = title, IsTrashed = notebook.IsTrashed ?? false },
			}, cancellationToken).ConfigureAwait(false);
			// A false return means the update didn't apply, so the notebook is reported as a
			// conflict rather than returned.
			if (!updated)
				return ServiceResult.Failure(ServiceErrors.CreateConflict($"Notebook '{externalId}' changed while it was created."));

			var response = await m_repository.GetNotebookAsync(externalId, fields, true, cancellationToken).ConfigureAwait(false);
			return ServiceResult.Success(response.Notebook);
		}

		/// <summary>
		/// Loads the notebook and its heading sync item, checks the caller's role, merges the
		/// operation into a copy of the heading, and writes it back in a single update.
		/// </summary>
		private async Task<ServiceResult<NotebookDto>> EditNotebookAsync(string externalId, NotebookOperationDto operation, ICollection<NotebookField> fields, NotesApiLocale locale, CancellationToken cancellationToken)
		{
			if (!NotesApiUtility.IsValidExternalId(externalId))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Invalid notebook id '{externalId}'."));
			var existing = await m_repository.GetNotebookAsync(externalId, null, false, cancellationToken).ConfigureAwait(false);
			if (existing.IsNotebookMissing)
				return ServiceResult.Failure(CreateNotebookNotFound(externalId));
			var syncItemResponse = await m_repository.GetNotebookSyncItemAsync(existing.NotebookId, SyncItemKind.NotebookHeading, cancellationToken).ConfigureAwait(false);
			if (syncItemResponse.IsDocMissing || syncItemResponse.Item?.NotebookHeading is null)
				return ServiceResult.Failure(CreateNotebookNotFound(externalId));
			// Only owners and editors may edit; other roles get an invalid-request error rather
			// than not-found.
			if (syncItemResponse.DocRole != RoleId.Owner && syncItemResponse.DocRole != RoleId.Editor)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Notebook '{externalId}' is read-only."));

			var oldHeading = syncItemResponse.Item.NotebookHeading;
			// Starts from the stored title, trash state and role, so fields that aren't set keep
			// their values.
			var heading = new NotebookHeadingDto { Title = oldHeading.Title, IsTrashed = oldHeading.IsTrashed, Role = oldHeading.Role };
			bool isDeleted = false;
			var toSet = operation.FieldsToSet;
			if (toSet.Contains(NotebookField.Title))
				heading.Title = await m_repository.GetUniqueNotebookTitleAsync(existing.NotebookId, operation.Notebook.Title.Trim(), locale, cancellationToken).ConfigureAwait(false);
			if (toSet.Contains(NotebookField.IsTrashed))
				heading.IsTrashed = operation.Notebook.IsTrashed ?? false;
			if (toSet.Contains(NotebookField.IsDeleted))
			{
				isDeleted = operation.Notebook.IsDeleted ?? false;
				// An editor may delete a notebook only if it is already in the trash, and the
				// check uses the stored trash state. So trashing and deleting in one operation
				// still fails for an editor, while owners may delete at any time.
				if (isDeleted && syncItemResponse.DocRole == RoleId.Editor && oldHeading.IsTrashed != true)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Only notebooks in the trash can be deleted."));
			}

			// A deletion writes no heading and flags the item deleted; otherwise IsDeleted stays
			// null.
			var updated = await m_repository.TryUpdateNotebookSyncItemAsync(new SyncItemDto
			{
				Id = syncItemResponse.Item.Id,
				Sync = new SyncDataDto { IsDeleted = isDeleted ? true : default(bool?), Modified = GetNow(), User = m_userIdAsString },
				NotebookHeading = isDeleted ? null : heading,
			}, cancellationToken).ConfigureAwait(false);
			if (!updated)
				return ServiceResult.Failure(ServiceErrors.CreateConflict($"Notebook '{externalId}' changed while it was edited."));

			var response = await m_repository.GetNotebookAsync(externalId, fields, true, cancellationToken).ConfigureAwait(false);
			return ServiceResult.Success(response.Notebook);
		}

		/// <summary>
		/// A hyphenated GUID becomes its 32 hex digits without hyphens; any other string is kept
		/// unchanged.
		/// </summary>
		private static string MapDocumentIdToNotebookId(string documentId) =>
			Guid.TryParse(documentId, out var guid) ? guid.ToString("N") : documentId;

		/// <summary>
		/// Blank titles fail, and the length limit applies after trimming, so surrounding spaces
		/// don't count.
		/// </summary>
		private static bool IsValidNotebookTitle(string title) =>
			!string.IsNullOrWhiteSpace(title) && title.Trim().Length <= NotesApiUtility.MaxNotebookTitleLength;

		/// <summary>
		/// A style needs a defined indicator, color and highlight; the markup style is optional but
		/// must be valid when given. A null style fails.
		/// </summary>
		private static bool IsValidNoteStyle(NoteStyleDto style) =>
			style?.Indicator is { } indicator && indicator.IsDefined() && style.Color is { } color && color.IsDefined() &&
			style.Highlight is { } highlight && highlight.IsDefined() && (style.MarkupStyle is null || NotesCoreUtility.IsValidMarkupStyle(style.MarkupStyle));

		/// <summary>
		/// Names the key kind for a sort, "id" when there is none and otherwise the sort's enum
		/// name, to match against a parsed next key.
		/// </summary>
		private static string GetNotebookKeyKind(NotebookSort? sort) =>
			sort is null ? "id" : sort.Value.ToString();

		/// <summary>
		/// A null list means every notebook field, and the set drops duplicates.
		/// </summary>
		private static ICollection<NotebookField> GetNotebookFields(IReadOnlyList<NotebookField> fields) =>
			new HashSet<NotebookField>(fields ?? NotesApiUtility.AllNotebookFields);

		/// <summary>
		/// A null list means every note field, and the set drops duplicates.
		/// </summary>
		private static ICollection<NoteField> GetNoteFields(IReadOnlyList<NoteField> fields) =>
			new HashSet<NoteField>(fields ?? NotesApiUtility.AllNoteFields);

		/// <summary>
		/// The current UTC time from m_clock, rendered as the string stamped on headings and sync
		/// items.
		/// </summary>
		private string GetNow() => NotesApiUtility.RenderDateTime(m_clock.GetUtcNow());

		private ServiceErrorDto CreateNotSyncServer() =>
			ServiceErrors.CreateInvalidRequest(m_kind == NotesApiKind.Client ? "Sync methods are served by the sync server, not by a client." : "Sync is not supported here.");

		private static ServiceErrorDto CreateNotebookNotFound(string id) => ServiceErrors.CreateNotFound($"Notebook '{id}' not found.");

		private static ServiceErrorDto CreateNoteNotFound(string id) => ServiceErrors.CreateNotFound($"Note '{id}' not found.");

		/// <summary>
		/// The most ids one get or edit request may name.
		/// </summary>
		private const int c_maxIdCount = 1000;
		/// <summary>
		/// The most notes or notebooks that can be created per request.
		/// </summary>
		private const int c_maxCreateCount = 50;
		/// <summary>
		/// Default and highest page sizes for notebook search, markup and tag autocomplete; a null
		/// limit takes the default.
		/// </summary>
		private const int c_defaultNotebookLimit = 100;
		private const int c_maxNotebookLimit = 1000;
		private const int c_defaultMarkupLimit = 1000;
		private const int c_maxMarkupLimit = 10000;
		private const int c_defaultAutocompleteLimit = 10;
		private const int c_maxAutocompleteLimit = 100;

		/// <summary>
		/// Decides which message the sync methods return.
		/// </summary>
		private readonly NotesApiKind m_kind;
		private readonly INotesCommonRepository m_repository;
		private readonly NotesApiLocaleManager m_localeManager;
		private readonly INotesDigitalLibraryService m_digitalLibraryService;
		private readonly NotesApiClock m_clock;
		/// <summary>
		/// The repository's user id as an invariant-culture string, used as creator and modifier on
		/// writes.
		/// </summary>
		private readonly string m_userIdAsString;
	}
}
