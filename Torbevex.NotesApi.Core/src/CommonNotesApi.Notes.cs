/*
 * Handles the note requests of the Notes API: reading notes by id, creating them and editing them
 * in batches. Creation and editing both check each operation with ValidateOperationAsync and then
 * pass it to ApplyOperationAsync. That method loads the note's whole current state, merges the
 * operation into it and writes one sync item per changed part, using GetRankAsync for ranks within
 * a notebook. Batch methods run all their items in one unit of work, call FinishAsync, then read
 * the touched notes back through that same unit of work. Failures are reported per item in the
 * response, so one bad id doesn't fail the batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Libronix.Utility;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	public sealed partial class CommonNotesApi
	{
		/// <summary>
		/// Answers with one result per requested id, in request order. Invalid ids are left out of
		/// the lookup and reported as invalid, and duplicates are looked up once and then repeat
		/// the same note. For example, a stored valid id listed twice gives two successes that
		/// share one NoteDto.
		/// </summary>
		public async Task<ServiceResult<GetNotesResponseDto>> GetNotesAsync(GetNotesRequestDto request, CancellationToken cancellationToken)
		{
			if (request?.Ids is null || request.Ids.Count == 0)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("ids"));
			// The count limit applies to the raw list, before invalid ids and duplicates are
			// dropped.
			if (request.Ids.Count > c_maxIdCount)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"At most {c_maxIdCount} ids are allowed."));

			// Only well-formed ids reach the repository, and Distinct means each is looked up
			// once. The repository's responses line up with this list by index.
			var validIds = request.Ids.Where(NotesApiUtility.IsValidExternalId).Distinct().ToList();
			var notes = new Dictionary<string, NoteDto>();
			// With no valid id, the unit of work is never started and every result below comes out
			// as an invalid-id failure.
			if (validIds.Count != 0)
			{
				using var unitOfWork = await m_repository.StartUnitOfWorkAsync(cancellationToken).ConfigureAwait(false);
				var fields = GetNoteFields(request.NoteFields);
				// Id is always fetched, whatever the caller asked for. It is cleared again below
				// when the caller's field list leaves it out.
				fields.Add(NoteField.Id);
				// Passes false for the flag that ApplyOperationAsync fills from includeHidden,
				// whereas GetNotesByIdAsync passes true.
				var responses = await unitOfWork.GetNotesAsync(validIds, fields, NoteAnchorSettings.FromDto(request.AnchorSettings), false, cancellationToken).ConfigureAwait(false);
				for (int index = 0; index < validIds.Count; index++)
				{
					// Missing notes get no dictionary entry, so they turn into not-found results
					// below.
					if (!responses[index].IsNoteMissing)
						notes[validIds[index]] = responses[index].Note;
				}
				// A null field list means all fields, so in that case nothing is cleared.
				if (request.NoteFields is { } requestedFields && !requestedFields.Contains(NoteField.Id))
				{
					foreach (var note in notes.Values)
						note.Id = null;
				}
			}

			return ServiceResult.Success(new GetNotesResponseDto
			{
				Results = request.Ids.Select(id => !NotesApiUtility.IsValidExternalId(id) ? ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Invalid note id '{id}'.")) :
					notes.TryGetValue(id, out var note) ? ServiceResult.Success(note) : (ServiceResult<NoteDto>) ServiceResult.Failure(CreateNoteNotFound(id))).ToList(),
			});
		}

		/// <summary>
		/// Creates up to c_maxCreateCount notes in one unit of work. The answer has one result per
		/// operation: either the stored note or the error that stopped it.
		/// </summary>
		public async Task<ServiceResult<CreateNotesResponseDto>> CreateNotesAsync(CreateNotesRequestDto request, CancellationToken cancellationToken)
		{
			// Operations take precedence when both are given. Plain notes are turned into
			// operations that set only the fields they carry, and a null note becomes a null
			// operation, which is replaced with an empty one below.
			var operations = request?.Operations ?? (IReadOnlyList<NoteOperationDto>) request?.Notes?.Select(CreateOperationForNewNote).ToList();
			if (operations is null || operations.Count == 0)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("notes"));
			if (operations.Count > c_maxCreateCount)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"At most {c_maxCreateCount} notes may be created at once."));

			var createdIds = new List<ServiceResult<string>>();
			using (var unitOfWork = await m_repository.StartUnitOfWorkAsync(cancellationToken).ConfigureAwait(false))
			{
				// Creation continues after a failure; the error goes into that operation's slot of
				// createdIds.
				foreach (var operation in operations)
					createdIds.Add(await CreateNoteAsync(unitOfWork, operation ?? new NoteOperationDto(), cancellationToken).ConfigureAwait(false));
				await unitOfWork.FinishAsync(cancellationToken).ConfigureAwait(false);
				// Notes are read back after FinishAsync, through the same unit of work, and only
				// for successful creations. Building the results below expects every successful id
				// to be in this dictionary.
				var notes = await GetNotesByIdAsync(unitOfWork, createdIds.Where(x => x.IsSuccess).Select(x => x.Value).ToList(), request.NoteFields, request.AnchorSettings, cancellationToken).ConfigureAwait(false);
				return ServiceResult.Success(new CreateNotesResponseDto { Results = createdIds.Select(x => x.IsSuccess ? ServiceResult.Success(notes[x.Value]) : ServiceResult.Failure(x.Error)).ToList() });
			}
		}

		/// <summary>
		/// Applies the one operation to each id in turn and answers in request order; an id listed
		/// twice is edited twice.
		/// </summary>
		public async Task<ServiceResult<EditNotesResponseDto>> EditNotesAsync(EditNotesRequestDto request, CancellationToken cancellationToken)
		{
			if (request?.Ids is null || request.Ids.Count == 0)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("ids"));
			if (request.Ids.Count > c_maxIdCount)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"At most {c_maxIdCount} ids are allowed."));
			// Only the operation's presence is checked here; its contents are validated for each
			// id in EditNoteAsync.
			if (request.Operation is null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("operation"));

			var results = new List<ServiceResult>();
			using (var unitOfWork = await m_repository.StartUnitOfWorkAsync(cancellationToken).ConfigureAwait(false))
			{
				// Editing continues after a failed id. results[i] holds the outcome for
				// request.Ids[i], and the lines below rely on that pairing.
				foreach (var id in request.Ids)
					results.Add(await EditNoteAsync(unitOfWork, id, request.Operation, includeHidden: false, cancellationToken).ConfigureAwait(false));
				await unitOfWork.FinishAsync(cancellationToken).ConfigureAwait(false);
				// Only ids whose edit succeeded are read back, and duplicates collapse in
				// GetNotesByIdAsync.
				var notes = await GetNotesByIdAsync(unitOfWork, request.Ids.Where((x, i) => results[i].IsSuccess).ToList(), request.NoteFields, request.AnchorSettings, cancellationToken).ConfigureAwait(false);
				return ServiceResult.Success(new EditNotesResponseDto { Results = request.Ids.Select((x, i) => results[i].IsSuccess ? ServiceResult.Success(notes[x]) : ServiceResult.Failure(results[i].Error)).ToList() });
			}
		}

		/// <summary>
		/// Reads the given notes into a dictionary keyed by external id, after dropping duplicates.
		/// An empty list returns an empty dictionary without calling the repository. Otherwise
		/// every id gets an entry without any missing-note check, and the flag is true so hidden
		/// notes are included.
		/// </summary>
		private async Task<Dictionary<string, NoteDto>> GetNotesByIdAsync(INotesCommonUnitOfWork unitOfWork, IReadOnlyList<string> ids, IReadOnlyList<NoteField> noteFields, NoteAnchorSettingsDto anchorSettings, CancellationToken cancellationToken)
		{
			var notes = new Dictionary<string, NoteDto>();
			ids = ids.Distinct().ToList();
			if (ids.Count == 0)
				return notes;
			var responses = await unitOfWork.GetNotesAsync(ids, GetNoteFields(noteFields), NoteAnchorSettings.FromDto(anchorSettings), true, cancellationToken).ConfigureAwait(false);
			for (int index = 0; index < ids.Count; index++)
				notes[ids[index]] = responses[index].Note;
			return notes;
		}

		/// <summary>
		/// Builds the operation used when a request gives bare notes: each of the eight listed
		/// fields is set only when the note carries a value for it. IsDeleted and NoteKind are
		/// never listed, because CreateNoteAsync takes a new note's kind into its heading. For
		/// example, a note with only Content and Tags yields FieldsToSet [Content, Tags].
		/// </summary>
		private static NoteOperationDto CreateOperationForNewNote(NoteDto note)
		{
			if (note is null)
				return null;
			var fields = new List<NoteField>();
			if (note.IsTrashed != null)
				fields.Add(NoteField.IsTrashed);
			if (note.Content != null)
				fields.Add(NoteField.Content);
			if (note.Style != null)
				fields.Add(NoteField.Style);
			if (note.Anchors != null)
				fields.Add(NoteField.Anchors);
			if (note.Tags != null)
				fields.Add(NoteField.Tags);
			if (note.Placement != null)
				fields.Add(NoteField.Placement);
			if (note.Labels != null)
				fields.Add(NoteField.Labels);
			if (note.Clipping != null)
				fields.Add(NoteField.Clipping);
			return new NoteOperationDto { Note = note, FieldsToSet = fields };
		}

		/// <summary>
		/// Checks the note's own id, import id and kind, then the operation, and writes nothing
		/// until all of them pass. The note gets a generated GUID string unless it brings its own
		/// id, which must not already exist. The heading sync item is written first;
		/// ApplyOperationAsync then fills in the other parts and, because isNew is true, writes the
		/// heading again with trash state and kind.
		/// </summary>
		private async Task<ServiceResult<string>> CreateNoteAsync(INotesCommonUnitOfWork unitOfWork, NoteOperationDto operation, CancellationToken cancellationToken)
		{
			var note = operation.Note ?? new NoteDto();
			if (note.Id != null && !NotesApiUtility.IsValidExternalId(note.Id))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Invalid note id '{note.Id}'."));
			if (note.ImportId != null && !NotesApiUtility.IsValidImportId(note.ImportId))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid import id."));
			if (note.NoteKind is { } noteKind && !noteKind.IsDefined())
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Invalid note kind '{noteKind}'."));
			var validation = await ValidateOperationAsync(operation, cancellationToken).ConfigureAwait(false);
			if (validation.IsFailure)
				return ServiceResult.Failure(validation.Error);

			var externalId = note.Id ?? NotesCoreUtility.CreateGuidString();
			// An existing id is a conflict even for a hidden note, since the flag is true here. No
			// fields are fetched because only presence matters.
			if (note.Id != null && !(await unitOfWork.GetNotesAsync(new[] { externalId }, new HashSet<NoteField>(), null, true, cancellationToken).ConfigureAwait(false))[0].IsNoteMissing)
				return ServiceResult.Failure(ServiceErrors.CreateConflict($"Note '{externalId}' already exists."));

			await unitOfWork.CreateNoteSyncItemAsync(new NoteHeadingDto
			{
				ExternalId = externalId,
				Created = GetNow(),
				CreatedBy = m_userIdAsString,
				ImportId = note.ImportId,
				NoteKind = note.NoteKind ?? NotesApiUtility.DefaultNoteKind,
			}, cancellationToken).ConfigureAwait(false);

			var result = await ApplyOperationAsync(unitOfWork, externalId, operation, isNew: true, includeHidden: true, cancellationToken).ConfigureAwait(false);
			return result.IsFailure ? ServiceResult.Failure(result.Error) : ServiceResult.Success(externalId);
		}

		/// <summary>
		/// This edit path is shared by EditNotesAsync and ChangeNoteStylesAsync: it checks the id
		/// format and the operation, then applies the operation to the existing note. includeHidden
		/// widens the note lookup in ApplyOperationAsync.
		/// </summary>
		private async Task<ServiceResult> EditNoteAsync(INotesCommonUnitOfWork unitOfWork, string externalId, NoteOperationDto operation, bool includeHidden, CancellationToken cancellationToken)
		{
			if (!NotesApiUtility.IsValidExternalId(externalId))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Invalid note id '{externalId}'."));
			var validation = await ValidateOperationAsync(operation, cancellationToken).ConfigureAwait(false);
			if (validation.IsFailure)
				return validation;
			return await ApplyOperationAsync(unitOfWork, externalId, operation, isNew: false, includeHidden, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Checks an operation before anything is written and returns the first problem found.
		/// Values are checked only for fields listed in FieldsToSet, plus the add, remove, style
		/// and move parts; a null FieldsToSet counts as empty.
		/// </summary>
		private async Task<ServiceResult> ValidateOperationAsync(NoteOperationDto operation, CancellationToken cancellationToken)
		{
			var note = operation.Note;
			var fieldsToSet = operation.FieldsToSet ?? Array.Empty<NoteField>();
			// This makes note non-null in every later check that first tests FieldsToSet.
			if (fieldsToSet.Count != 0 && note is null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Fields to set need a note."));
			foreach (var field in fieldsToSet)
			{
				if (!s_settableNoteFields.Contains(field))
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"The field '{field}' cannot be set."));
			}
			// Setting NoteKind requires a defined kind, so a null kind fails here.
			// ApplyOperationAsync relies on this when it reads NoteKind.Value.
			if (fieldsToSet.Contains(NoteField.NoteKind) && !(note.NoteKind is { } kind && kind.IsDefined()))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid note kind."));
			// Null content is allowed and clears the content. Non-null content needs rich text
			// that the digital library service accepts.
			if (fieldsToSet.Contains(NoteField.Content) && note.Content != null)
			{
				if (note.Content.RichText is null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Note content needs rich text."));
				var richTextResult = await m_digitalLibraryService.ValidateRichTextXmlAsync(note.Content.RichText, cancellationToken).ConfigureAwait(false);
				if (richTextResult.IsFailure)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid note content: " + richTextResult.Error?.Message));
			}
			if (fieldsToSet.Contains(NoteField.Style) && note.Style != null && !IsValidNoteStyle(note.Style))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid note style."));
			if (operation.StyleToApply != null && !IsValidNoteStyle(operation.StyleToApply))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid note style."));
			// Anchors to remove are not checked here; they only need to match stored anchors.
			var anchors = (fieldsToSet.Contains(NoteField.Anchors) ? note.Anchors : null).EmptyIfNull().Concat(operation.AnchorsToAdd.EmptyIfNull());
			if (anchors.Any(x => x is null || !IsValidAnchor(x)))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid note anchor."));
			// Tags to remove are checked just like tags to add and set tags: each needs non-blank
			// plain text no longer than MaxPlainTextTagLength.
			var tags = (fieldsToSet.Contains(NoteField.Tags) ? note.Tags : null).EmptyIfNull().Concat(operation.TagsToAdd.EmptyIfNull()).Concat(operation.TagsToRemove.EmptyIfNull());
			if (tags.Any(x => string.IsNullOrWhiteSpace(x?.Plain?.Text) || x.Plain.Text.Length > NotesApiUtility.MaxPlainTextTagLength))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Each tag needs plain text of at most " + NotesApiUtility.MaxPlainTextTagLength + " characters."));
			if (fieldsToSet.Contains(NoteField.Clipping) && note.Clipping != null && note.Clipping.ExcerptRichText is null)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("A clipping needs an excerpt."));
			if (fieldsToSet.Contains(NoteField.Placement) && note.Placement is { } placement)
			{
				// A null indent passes here and becomes 0 in ApplyOperationAsync; the notebook
				// must exist.
				if (placement.Indent < 0 || placement.Indent > c_maxIndent)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Indent must be from 0 to {c_maxIndent}."));
				var result = await ValidateNotebookIdAsync(placement.NotebookId, cancellationToken).ConfigureAwait(false);
				if (result.IsFailure)
					return result;
			}
			if (operation.Move is { } move)
			{
				// At most one target may be given, and giving none means the end of the notebook,
				// GetRankAsync's default. For example, toStart true together with an afterNoteId
				// counts two and fails.
				if (new[] { move.ToStart == true, move.ToEnd == true, move.BeforeNoteId != null, move.AfterNoteId != null }.Count(x => x) > 1)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("A move takes at most one of toStart, toEnd, beforeNoteId and afterNoteId."));
				// The move's notebook may be omitted, in which case ApplyOperationAsync uses the
				// note's current notebook.
				if (move.NotebookId != null)
				{
					var result = await ValidateNotebookIdAsync(move.NotebookId, cancellationToken).ConfigureAwait(false);
					if (result.IsFailure)
						return result;
				}
			}
			return ServiceResult.Success();
		}

		/// <summary>
		/// Accepts only a well-formed id of a notebook the repository finds, looked up with the
		/// flag false.
		/// </summary>
		private async Task<ServiceResult> ValidateNotebookIdAsync(string notebookId, CancellationToken cancellationToken)
		{
			if (!NotesApiUtility.IsValidExternalId(notebookId))
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Invalid notebook id '{notebookId}'."));
			if ((await m_repository.GetNotebookAsync(notebookId, null, false, cancellationToken).ConfigureAwait(false)).IsNotebookMissing)
				return ServiceResult.Failure(CreateNotebookNotFound(notebookId));
			return ServiceResult.Success();
		}

		/// <summary>
		/// An anchor must hold exactly one of its six kinds. References need raw text, headwords
		/// need text and language, and text ranges need a resource id, with any given offset and
		/// length at least 0; the other three kinds need nothing more. For example, an anchor with
		/// both a reference and a headword counts two and fails.
		/// </summary>
		private static bool IsValidAnchor(NoteAnchorDto anchor) =>
			new object[] { anchor.Reference, anchor.Headword, anchor.TextRange, anchor.Wikipedia, anchor.Workflow, anchor.Guide }.Count(x => x != null) == 1 &&
			(anchor.Reference is null || !string.IsNullOrEmpty(anchor.Reference.Raw)) &&
			(anchor.Headword is null || (!string.IsNullOrEmpty(anchor.Headword.Text) && !string.IsNullOrEmpty(anchor.Headword.Language))) &&
			(anchor.TextRange is null || (!string.IsNullOrEmpty(anchor.TextRange.ResourceId) && (anchor.TextRange.Offset is null || anchor.TextRange.Offset >= 0) && (anchor.TextRange.Length is null || anchor.TextRange.Length >= 0)));

		/// <summary>
		/// Works out the note's new state from the operation and writes one sync item for each part that changed.
		/// </summary>
		private async Task<ServiceResult> ApplyOperationAsync(INotesCommonUnitOfWork unitOfWork, string externalId, NoteOperationDto operation, bool isNew, bool includeHidden, CancellationToken cancellationToken)
		{
			// Loads every field so the merge below starts from the full old state. Hidden notes
			// are included for new notes and whenever the caller asks.
			var response = (await unitOfWork.GetNotesAsync(new[] { externalId }, s_allNoteFields, null, includeHidden || isNew, cancellationToken).ConfigureAwait(false))[0];
			// An existing deleted note can't be edited, but a new note is accepted whatever its
			// stored deleted flag.
			if (response.IsNoteMissing || (!isNew && response.Note.IsDeleted == true))
				return ServiceResult.Failure(CreateNoteNotFound(externalId));
			var oldNote = response.Note;
			// Only owners and editors may change an existing note; a new note skips this check.
			if (!isNew && oldNote.Role != Role.Owner && oldNote.Role != Role.Editor)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Note '{externalId}' is read-only."));

			var source = operation.Note;
			var fieldsToSet = operation.FieldsToSet ?? Array.Empty<NoteField>();
			// A new note starts undeleted whatever is stored, so its heading counts as changed and
			// is written live.
			bool isDeleted = isNew ? false : oldNote.IsDeleted == true;
			bool isTrashed = oldNote.IsTrashed == true;
			var noteKind = oldNote.NoteKind ?? NotesApiUtility.DefaultNoteKind;
			var content = oldNote.Content;
			var style = oldNote.Style;
			var anchors = oldNote.Anchors;
			var tags = oldNote.Tags;
			var placement = oldNote.Placement;
			var labels = oldNote.Labels;
			var clipping = oldNote.Clipping;

			// Each field in FieldsToSet replaces the old value outright. A null source value
			// clears that part, except for the two flags, which fall back to false.
			if (fieldsToSet.Contains(NoteField.IsDeleted))
				isDeleted = source.IsDeleted ?? false;
			if (fieldsToSet.Contains(NoteField.IsTrashed))
				isTrashed = source.IsTrashed ?? false;
			if (fieldsToSet.Contains(NoteField.NoteKind))
				noteKind = source.NoteKind.Value;
			if (fieldsToSet.Contains(NoteField.Content))
				content = source.Content;
			if (fieldsToSet.Contains(NoteField.Style))
				style = source.Style;
			// StyleToApply is applied after any set style, so it wins when both are given.
			if (operation.StyleToApply != null)
				style = operation.StyleToApply;
			if (fieldsToSet.Contains(NoteField.Anchors))
				anchors = source.Anchors;
			// Removal runs before addition, so an anchor in both lists ends up present. Matching
			// uses DTO equivalence, not reference equality.
			if (operation.AnchorsToRemove != null && anchors != null)
				anchors = anchors.Where(x => !operation.AnchorsToRemove.Any(y => ServiceDataUtility.AreEquivalentDtos(x, y))).ToList();
			// Added anchors already present are skipped: with stored anchors [A] and AnchorsToAdd
			// [A, B], the result is [A, B].
			if (operation.AnchorsToAdd != null)
				anchors = anchors.EmptyIfNull().Concat(operation.AnchorsToAdd.Where(x => !anchors.EmptyIfNull().Any(y => ServiceDataUtility.AreEquivalentDtos(x, y)))).ToList();
			if (fieldsToSet.Contains(NoteField.Tags))
				tags = source.Tags;
			// Tags follow the same remove-then-add order, matched by case-folded plain text
			// through IsSameTag. Removal from a null list is skipped.
			if (operation.TagsToRemove != null && tags != null)
				tags = tags.Where(x => !operation.TagsToRemove.Any(y => IsSameTag(x, y))).ToList();
			if (operation.TagsToAdd != null)
				tags = tags.EmptyIfNull().Concat(operation.TagsToAdd.Where(x => !tags.EmptyIfNull().Any(y => IsSameTag(x, y)))).ToList();
			if (fieldsToSet.Contains(NoteField.Labels))
				labels = source.Labels;
			if (fieldsToSet.Contains(NoteField.Clipping))
				clipping = source.Clipping;
			// A set placement without a rank goes to the end of its notebook, and a missing indent
			// becomes 0.
			if (fieldsToSet.Contains(NoteField.Placement))
			{
				placement = source.Placement is null ? null : new NotePlacementDto
				{
					NotebookId = source.Placement.NotebookId,
					Indent = source.Placement.Indent ?? 0,
					Rank = source.Placement.Rank ?? await GetRankAsync(unitOfWork, response.NoteId, source.Placement.NotebookId, new NoteMoveOperationDto { ToEnd = true }, cancellationToken).ConfigureAwait(false),
				};
			}
			// A move runs after any set placement, so its notebook defaults to the placement just
			// set.
			if (operation.Move is { } move)
			{
				var notebookId = move.NotebookId ?? placement?.NotebookId;
				if (notebookId is null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("A move needs a notebook."));
				var rank = await GetRankAsync(unitOfWork, response.NoteId, notebookId, move, cancellationToken).ConfigureAwait(false);
				// Null means the note to place beside isn't among the notebook's notes.
				if (rank is null)
					return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("The note to move next to is not in the notebook."));
				// Indent is kept only within the same notebook. A note at indent 2 moved within
				// its notebook keeps 2; moved to another notebook, it gets 0.
				placement = new NotePlacementDto { NotebookId = notebookId, Indent = notebookId == placement?.NotebookId ? placement.Indent ?? 0 : 0, Rank = rank };
			}

			// One timestamp is shared by every item written for this operation.
			var now = GetNow();
			var noteId = response.NoteId;
			// noteKind is compared with the stored value as is, so a note stored without a kind
			// counts as changed and has the default kind written.
			bool headingChanged = isNew || isDeleted != (oldNote.IsDeleted == true) || isTrashed != (oldNote.IsTrashed == true) || noteKind != oldNote.NoteKind;
			// Deleting writes the heading as deleted and then stops, so no other part is written.
			// A false return from the write is reported as a conflict.
			if (headingChanged && !await WriteNoteItemAsync(SyncItemKind.NoteHeading, isDeleted ? null : new SyncItemDto { NoteHeading = new NoteHeadingDto { IsTrashed = isTrashed, NoteKind = noteKind, Role = oldNote.Role } }).ConfigureAwait(false))
				return ServiceResult.Failure(ServiceErrors.CreateConflict($"Note '{externalId}' changed while it was edited."));
			if (isDeleted)
				return ServiceResult.Success();

			// Holds one entry per part: its kind, whether it differs from the old note by
			// equivalence, and the item to write, which is null when the part was cleared.
			var items = new List<(SyncItemKind Kind, bool Changed, SyncItemDto Item)>
			{
				(SyncItemKind.NoteContent, !ServiceDataUtility.AreEquivalentDtos(content, oldNote.Content), content is null ? null : new SyncItemDto { NoteContent = content }),
				(SyncItemKind.NoteStyle, !ServiceDataUtility.AreEquivalentDtos(style, oldNote.Style), style is null ? null : new SyncItemDto { NoteStyle = style }),
				(SyncItemKind.NoteAnchors, !ServiceDataUtility.AreEquivalentFieldValues(anchors, oldNote.Anchors), anchors is null ? null : new SyncItemDto { NoteAnchors = new NoteAnchorsDto { Items = anchors } }),
				(SyncItemKind.NoteTags, !ServiceDataUtility.AreEquivalentFieldValues(tags, oldNote.Tags), tags is null ? null : new SyncItemDto { NoteTags = new NoteTagsDto { Items = tags } }),
				(SyncItemKind.NotePlacement, !ServiceDataUtility.AreEquivalentDtos(placement, oldNote.Placement), placement is null ? null : new SyncItemDto { NotePlacement = placement }),
				(SyncItemKind.NoteLabels, !ServiceDataUtility.AreEquivalentFieldValues(labels, oldNote.Labels), labels is null ? null : new SyncItemDto { NoteLabels = new NoteLabelsDto { Items = labels } }),
				(SyncItemKind.NoteClipping, !ServiceDataUtility.AreEquivalentDtos(clipping, oldNote.Clipping), clipping is null ? null : new SyncItemDto { NoteClipping = clipping }),
			};
			// Only changed parts are written. The first failed write stops the loop with a
			// conflict, and writes made before it are not undone here.
			foreach (var (kind, changed, item) in items)
			{
				if (changed && !await WriteNoteItemAsync(kind, item).ConfigureAwait(false))
					return ServiceResult.Failure(ServiceErrors.CreateConflict($"Note '{externalId}' changed while it was edited."));
			}
			return ServiceResult.Success();

			// a null item is written as deleted
			async Task<bool> WriteNoteItemAsync(SyncItemKind kind, SyncItemDto item)
			{
				item ??= new SyncItemDto();
				// The item id comes from the note's record id and the part's kind, so each part of
				// a note always maps to the same sync item id.
				item.Id = NotesCoreUtility.CreateSyncId(noteId, kind).ToString();
				// Items without content are flagged deleted; all others get no deleted flag.
				item.Sync = new SyncDataDto { IsDeleted = item.GetContent() is null ? true : default(bool?), Modified = now, User = m_userIdAsString };
				return await unitOfWork.TryUpdateNoteSyncItemAsync(item, cancellationToken).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// The rank that puts a note where the move says in a notebook (at the end by default), leaving the note itself out;
		/// null when the note to go next to is not there.
		/// </summary>
		private async Task<long?> GetRankAsync(INotesCommonUnitOfWork unitOfWork, long noteId, string notebookId, NoteMoveOperationDto move, CancellationToken cancellationToken)
		{
			// The note being placed is left out, so its current rank plays no part. Index 0 is
			// treated as the start of the notebook and the last index as the end.
			var ranks = (await unitOfWork.GetNotebookNoteRanksAsync(notebookId, cancellationToken).ConfigureAwait(false)).Where(x => x.NoteId != noteId).ToList();
			long gap = NotesApiUtility.DefaultNoteRankGap;
			// With ranks [100, 200] and gap G, toStart gives 100 − G; an empty notebook gives G.
			if (move.ToStart == true)
				return ranks.Count == 0 ? gap : ranks[0].Rank - gap;
			if (move.BeforeNoteId != null || move.AfterNoteId != null)
			{
				// Only one neighbour is used, and BeforeNoteId is taken first when both are set.
				var otherIds = await m_repository.GetNoteRecordIdsAsync(new[] { move.BeforeNoteId ?? move.AfterNoteId }, cancellationToken).ConfigureAwait(false);
				// A neighbour that doesn't resolve, isn't in the notebook, or is the note being
				// placed gives -1.
				int index = otherIds.Count == 0 ? -1 : ranks.FindIndex(x => x.NoteId == otherIds.Values.First());
				if (index == -1)
					return null;
				// Placing before a note takes the midpoint with its predecessor. With ranks [100,
				// 200, 300], before the note at 200 gives 100 + 100 / 2 = 150; before the first
				// note gives 100 − gap.
				if (move.BeforeNoteId != null)
					return index == 0 ? ranks[0].Rank - gap : ranks[index - 1].Rank + (ranks[index].Rank - ranks[index - 1].Rank) / 2;
				// Placing after a note takes the midpoint with its successor, or its rank plus gap
				// when it is last. In the same example, after 200 gives 250 and after 300 gives
				// 300 + gap.
				return index == ranks.Count - 1 ? ranks[index].Rank + gap : ranks[index].Rank + (ranks[index + 1].Rank - ranks[index].Rank) / 2;
			}
			// The default is the end: last rank plus gap, or just gap in an empty notebook.
			return ranks.Count == 0 ? gap : ranks[ranks.Count - 1].Rank + gap;
		}

		/// <summary>
		/// Two tags match when both have plain text that is equal after case folding; a tag without
		/// plain text matches nothing.
		/// </summary>
		private static bool IsSameTag(NoteTagDto first, NoteTagDto second) =>
			first?.Plain?.Text is { } firstText && second?.Plain?.Text is { } secondText && StringUtility.FoldCase(firstText) == StringUtility.FoldCase(secondText);

		/// <summary>
		/// This is the highest indent accepted for a placement, checked in ValidateOperationAsync.
		/// </summary>
		private const int c_maxIndent = 5;

		/// <summary>
		/// These are the only fields an operation may list in FieldsToSet; ValidateOperationAsync
		/// rejects any other field.
		/// </summary>
		private static readonly NoteField[] s_settableNoteFields =
		{
			NoteField.IsTrashed, NoteField.IsDeleted, NoteField.NoteKind, NoteField.Content, NoteField.Style, NoteField.Anchors,
			NoteField.Tags, NoteField.Placement, NoteField.Labels, NoteField.Clipping,
		};

		/// <summary>
		/// Every note field, as a set, so ApplyOperationAsync always loads a note's full state.
		/// </summary>
		private static readonly ICollection<NoteField> s_allNoteFields = new HashSet<NoteField>(NotesApiUtility.AllNoteFields);
	}
}
