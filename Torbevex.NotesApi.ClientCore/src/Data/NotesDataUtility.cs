using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Libronix.Utility;
using Libronix.Utility.Invariant;
using Libronix.Utility.Json;
using Libronix.Utility.Logging;
using Newtonsoft.Json.Linq;

namespace Torbevex.NotesApi.ClientCore.Data
{
	/// <summary>
	/// Contains helper methods for updating data.
	/// </summary>
	public static class NotesDataUtility
	{
		/// <summary>
		/// Returns the UTC instant at which the facet's range starts, taking local midnight in the
		/// given offset. Each range includes today, so "last 7 days" begins 6 days before today.
		/// Example: at offset +02:00 on a local day D, Today returns D 00:00 local, which is 22:00
		/// UTC on the day before D. A facet with no start returns null.
		/// </summary>
		public static DateTime? GetDateFacetStart(DateFacet dateFacet, TimeSpan timeZoneOffset)
		{
			var now = NotesApiClock.Default.GetDateTimeOffset(timeZoneOffset);
			var beginningOfToday = (now - now.TimeOfDay).UtcDateTime;
			if (dateFacet == DateFacet.Today)
				return beginningOfToday;
			if (dateFacet == DateFacet.Last7Days)
				return beginningOfToday.AddDays(-6);
			if (dateFacet == DateFacet.Last14Days)
				return beginningOfToday.AddDays(-13);
			if (dateFacet == DateFacet.Last30Days)
				return beginningOfToday.AddDays(-29);
			return null;
		}

		/// <summary>
		/// Creates a <see cref="NoteKey"/> corresponding to the specified note record.
		/// </summary>
		/// <param name="noteRecord">The note record.</param>
		/// <param name="noteInfo">The optional note info.</param>
		/// <param name="sort">The sort value.</param>
		/// <param name="filter">The filter value.</param>
		public static NoteKey CreateNoteKeyForNoteRecord(NoteRecord noteRecord, FoundNoteInfo noteInfo, NoteSort? sort, string filter) =>
			DoCreateNoteKeyForNoteRecord(noteRecord, noteInfo, sort, filter, false);

		/// <summary>
		/// Creates a <see cref="NoteKey"/> corresponding to the specified or twin note record.
		/// </summary>
		/// <param name="noteRecord">The note record.</param>
		/// <param name="noteInfo">The found note info.</param>
		/// <param name="sort">The sort value.</param>
		/// <param name="filter">The filter value.</param>
		public static NoteKey CreateNextNoteKeyForNoteRecord(NoteRecord noteRecord, FoundNoteInfo noteInfo, NoteSort? sort, string filter) =>
			DoCreateNoteKeyForNoteRecord(noteRecord, noteInfo, sort, filter, true);

		/// <summary>
		/// Creates a <see cref="NotebookKey"/> corresponding to the specified notebook record.
		/// </summary>
		/// <param name="notebookRecord">The notebook record.</param>
		/// <param name="sort">The sort value.</param>
		public static NotebookKey CreateNotebookKeyForNotebookRecord(NotebookRecord notebookRecord, NotebookSort? sort) =>
			DoCreateNotebookKeyForNotebookRecord(notebookRecord, sort, false);

		/// <summary>
		/// Creates a <see cref="NotebookKey"/> corresponding to the specified or twin notebook record.
		/// </summary>
		/// <param name="notebookRecord">The notebook record.</param>
		/// <param name="sort">The sort value.</param>
		public static NotebookKey CreateNextNotebookKeyForNotebookRecord(NotebookRecord notebookRecord, NotebookSort? sort) =>
			DoCreateNotebookKeyForNotebookRecord(notebookRecord, sort, true);

		/// <summary>
		/// Maps from a <see cref="NoteRecord"/> to a <see cref="NoteDto"/>.
		/// </summary>
		/// <param name="noteRecord">The note record.</param>
		/// <param name="userId">The user ID.</param>
		/// <param name="mapper">The note data mapper.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public static Task<NoteDto> GetNoteFromRecordAsync(this NoteRecord noteRecord, int userId, ICollection<NoteField> fields, INotesDataMapper mapper, CancellationToken cancellationToken) =>
			GetNoteFromRecordAsync(noteRecord, null, userId, fields, mapper, cancellationToken);

		/// <summary>
		/// Maps from a <see cref="NoteRecord"/> to a <see cref="NoteDto"/>.
		/// </summary>
		/// <param name="noteRecord">The note record.</param>
		/// <param name="foundNoteInfo">The found note information.</param>
		/// <param name="userId">The user ID.</param>
		/// <param name="mapper">The note data mapper.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public static async Task<NoteDto> GetNoteFromRecordAsync(NoteRecord noteRecord, FoundNoteInfo foundNoteInfo, int userId, ICollection<NoteField> fields, INotesDataMapper mapper, CancellationToken cancellationToken)
		{
			// Each property is filled only when its field is requested, so fields must list every
			// wanted value. The matching columns must also have been read, using
			// AddNoteRecordColumnsForFields.
			var note = new NoteDto
			{
				Id = fields.Contains(NoteField.Id) ? noteRecord.ExternalId : null,
				Revision = fields.Contains(NoteField.Revision) ? noteRecord.RevisionToken : null,
				Created = fields.Contains(NoteField.Created) ? noteRecord.CreatedDate : null,
				CreatedBy = fields.Contains(NoteField.CreatedBy) ? noteRecord.CreatedBy ?? InvariantConvert.ToInvariantString(userId) : null,
				Modified = fields.Contains(NoteField.Modified) ? noteRecord.ModifiedDate : null,
				ModifiedBy = fields.Contains(NoteField.ModifiedBy) ? noteRecord.ModifiedBy ?? InvariantConvert.ToInvariantString(userId) : null,
				IsTrashed = fields.Contains(NoteField.IsTrashed) ? (bool?) noteRecord.IsTrashed : null,
				IsDeleted = fields.Contains(NoteField.IsDeleted) ? (bool?) noteRecord.IsDeleted : null,
				NoteKind = fields.Contains(NoteField.NoteKind) ? (NoteKind?) NotesApiUtility.MapNoteKind(noteRecord.Kind) : null,
				Content = fields.Contains(NoteField.Content) ? MapToNoteContent(noteRecord) : null,
				Style = fields.Contains(NoteField.Style) ? MapToNoteStyle(noteRecord, mapper) : null,
				Anchors = fields.Contains(NoteField.Anchors) ? MapToNoteAnchors(noteRecord) : null,
				Tags = fields.Contains(NoteField.Tags) ? MapToNoteTags(noteRecord) : null,
				Placement = fields.Contains(NoteField.Placement) ? MapToNotePlacement(noteRecord, mapper) : null,
				Labels = fields.Contains(NoteField.Labels) ? MapToNoteLabels(noteRecord) : null,
				ImportId = fields.Contains(NoteField.ImportId) ? noteRecord.ImportId : null,
				Clipping = fields.Contains(NoteField.Clipping) ? MapToNoteClipping(noteRecord) : null,
				Role = fields.Contains(NoteField.Role) ? (Role?) noteRecord.Role.MapRole() : null,
				AnchorIndex = fields.Contains(NoteField.AnchorIndex) && foundNoteInfo?.AnchorIndex > 0 ? foundNoteInfo?.AnchorIndex : null,
			};

			return note;
		}

		/// <summary>
		/// Maps from a <see cref="NotebookRecord"/> to a <see cref="NotebookDto"/>.
		/// </summary>
		/// <param name="notebookRecord">The notebook record.</param>
		/// <param name="userId">The user ID.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public static async Task<NotebookDto> GetNotebookFromRecordAsync(NotebookRecord notebookRecord, int userId, ICollection<NotebookField> fields, CancellationToken cancellationToken)
		{
			var notebook = new NotebookDto
			{
				Id = fields.Contains(NotebookField.Id) ? notebookRecord.ExternalId : null,
				Revision = fields.Contains(NotebookField.Revision) ? notebookRecord.RevisionToken : null,
				Created = fields.Contains(NotebookField.Created) ? notebookRecord.CreatedDate : null,
				CreatedBy = fields.Contains(NotebookField.CreatedBy) ? notebookRecord.CreatedBy ?? InvariantConvert.ToInvariantString(userId) : null,
				Modified = fields.Contains(NotebookField.Modified) ? notebookRecord.ModifiedDate : null,
				ModifiedBy = fields.Contains(NotebookField.ModifiedBy) ? notebookRecord.ModifiedBy ?? InvariantConvert.ToInvariantString(userId) : null,
				IsTrashed = fields.Contains(NotebookField.IsTrashed) ? (bool?) notebookRecord.IsTrashed : null,
				IsDeleted = fields.Contains(NotebookField.IsDeleted) ? (bool?) notebookRecord.IsDeleted : null,
				Title = fields.Contains(NotebookField.Title) ? notebookRecord.Title : null,
				ImportId = fields.Contains(NotebookField.ImportId) ? notebookRecord.ImportId : null,
				DocumentId = fields.Contains(NotebookField.DocumentId) ? notebookRecord.ExternalId.CreateDocumentIdFromExternalId().ToLowerNoDashString() : null,
				Role = fields.Contains(NotebookField.Role) ? (Role?) notebookRecord.Role.MapRole() : null,
			};

			return notebook;
		}

		/// <summary>
		/// Adds note record columns for note key based on sort.
		/// </summary>
		/// <param name="columnNames">The column names.</param>
		/// <param name="sort">The sort.</param>
		public static void AddNoteRecordColumnsForNoteKey(ICollection<string> columnNames, NoteSort? sort)
		{
			// The columns added here must cover every record value that
			// DoCreateNoteKeyForNoteRecord reads for the same sort. Reference and TextRange keys
			// take their other parts from the filter and FoundNoteInfo, so NoteId is the only
			// column they need. An unknown sort throws, matching the key builder.
			if (!sort.HasValue)
				columnNames.Add("NoteId");
			else if (sort == NoteSort.CreatedDesc || sort == NoteSort.CreatedAsc)
				columnNames.AddRange(new[] { "CreatedDate", "NoteId" });
			else if (sort == NoteSort.ModifiedDesc || sort == NoteSort.ModifiedAsc)
				columnNames.AddRange(new[] { "ModifiedDate", "NoteId" });
			else if (sort == NoteSort.Placement)
				columnNames.AddRange(new[] { "NotebookExternalId", "Rank", "NoteId" });
			else if (sort == NoteSort.Reference || sort == NoteSort.TextRange)
				columnNames.Add("NoteId");
			else
				throw new InvalidOperationException($"Unexpected sort: {sort}");
		}

		/// <summary>
		/// Gets the note record columns based on specified fields.
		/// </summary>
		/// <param name="columnNames">The column names.</param>
		/// <param name="fields">The fields.</param>
		public static void AddNoteRecordColumnsForFields(ICollection<string> columnNames, ICollection<NoteField> fields)
		{
			// A null field list adds nothing. Fields may add overlapping columns; for example
			// Placement adds NotebookExternalId and Rank, which the Placement sort key also adds.
			// The collection the caller passes decides whether duplicates matter. AnchorIndex
			// comes from FoundNoteInfo rather than a column, so it is the one field allowed to map
			// to nothing.
			foreach (var field in fields.EmptyIfNull())
			{
				if (field == NoteField.Id)
					columnNames.Add("ExternalId");
				else if (field == NoteField.Revision)
					columnNames.Add("RevisionToken");
				else if (field == NoteField.Created)
					columnNames.Add("CreatedDate");
				else if (field == NoteField.Modified)
					columnNames.Add("ModifiedDate");
				else if (field == NoteField.CreatedBy)
					columnNames.Add("CreatedBy");
				else if (field == NoteField.ModifiedBy)
					columnNames.Add("ModifiedBy");
				else if (field == NoteField.IsTrashed)
					columnNames.Add("IsTrashed");
				else if (field == NoteField.IsDeleted)
					columnNames.Add("IsDeleted");
				else if (field == NoteField.NoteKind)
					columnNames.Add("Kind");
				else if (field == NoteField.Content)
					columnNames.Add("ContentRichText");
				else if (field == NoteField.Style)
					columnNames.AddRange(new[] { "NoteIndicatorId", "NoteColorId", "NoteStyleId" });
				else if (field == NoteField.Anchors)
					columnNames.Add("AnchorsJson");
				else if (field == NoteField.Tags)
					columnNames.Add("TagsJson");
				else if (field == NoteField.Placement)
					columnNames.AddRange(new[] { "NotebookExternalId", "Rank", "Indent" });
				else if (field == NoteField.Labels)
					columnNames.Add("LabelsJson");
				else if (field == NoteField.ImportId)
					columnNames.Add("ImportId");
				else if (field == NoteField.Clipping)
					columnNames.AddRange(new[] { "ClippingTitleRichText", "ClippingExcerptRichText" });
				else if (field == NoteField.Role)
					columnNames.Add("Role");
				else if (field != NoteField.AnchorIndex)
					throw new InvalidOperationException($"Unknown note field '{field}'.");
			}
		}

		/// <summary>
		/// Maps to sync note content.
		/// </summary>
		/// <param name="noteRecord">The note record.</param>
		public static NoteContentDto MapToNoteContent(NoteRecord noteRecord) => noteRecord.ContentRichText == null ? null : new NoteContentDto { RichText = noteRecord.ContentRichText };

		/// <summary>
		/// Maps to sync note style.
		/// </summary>
		/// <param name="noteRecord">The note record.</param>
		/// <param name="mapper">The mapper.</param>
		public static NoteStyleDto MapToNoteStyle(NoteRecord noteRecord, INotesDataMapper mapper)
		{
			// A style is reported only when all three IDs are present. A partial set maps to no
			// style rather than a half-filled one.
			if (!noteRecord.NoteIndicatorId.HasValue || !noteRecord.NoteColorId.HasValue || !noteRecord.NoteStyleId.HasValue)
				return null;

			// The stored style name may hold a highlight and a markup style separated by the first
			// colon. Example: "underline:dotted" yields highlight "underline" and markup style
			// "dotted". A name without a colon is the highlight alone, with a null markup style.
			var styleName = mapper.GetNoteStyleName(noteRecord.NoteStyleId.Value);
			string markupStyle = null;
			var colonIndex = styleName.IndexOf(':');
			if (colonIndex != -1)
			{
				markupStyle = styleName.Substring(colonIndex + 1);
				styleName = styleName.Substring(0, colonIndex);
			}

			return new NoteStyleDto
			{
				Indicator = new NoteIndicator(mapper.GetNoteIndicatorName(noteRecord.NoteIndicatorId.Value)),
				Color = new NoteColor(mapper.GetNoteColorName(noteRecord.NoteColorId.Value)),
				Highlight = new NoteHighlight(styleName),
				MarkupStyle = markupStyle,
			};
		}

		/// <summary>
		/// Maps to sync note anchors.
		/// </summary>
		/// <param name="noteRecord">The note record.</param>
		public static IReadOnlyList<NoteAnchorDto> MapToNoteAnchors(NoteRecord noteRecord) => MapToNoteAnchors(noteRecord.AnchorsJson);

		/// <summary>
		/// Maps to note anchors.
		/// </summary>
		/// <param name="json">JSON text.</param>
		public static IReadOnlyList<NoteAnchorDto> MapToNoteAnchors(string json) => json == null ? null : JsonUtility.FromJson<IReadOnlyList<NoteAnchorDto>>(json);

		/// <summary>
		/// Maps to note tags.
		/// </summary>
		/// <param name="noteRecord">The note record.</param>
		public static IReadOnlyList<NoteTagDto> MapToNoteTags(NoteRecord noteRecord) => noteRecord.TagsJson == null ? null : JsonUtility.FromJson<IReadOnlyList<NoteTagDto>>(noteRecord.TagsJson);

		/// <summary>
		/// Map to note placement.
		/// </summary>
		/// <param name="noteRecord">The note record.</param>
		/// <param name="mapper">Note data mapper.</param>
		public static NotePlacementDto MapToNotePlacement(NoteRecord noteRecord, INotesDataMapper mapper)
		{
			// An empty NotebookExternalId is the stored form of "no placement".
			// UpdateNoteRecordAsync writes "" when a placement is deleted.
			if (string.IsNullOrEmpty(noteRecord.NotebookExternalId))
				return null;

			return new NotePlacementDto
			{
				NotebookId = mapper.GetCachedString(noteRecord.NotebookExternalId),
				Rank = noteRecord.Rank,
				Indent = noteRecord.Indent,
			};
		}

		/// <summary>
		/// Maps to note labels.
		/// </summary>
		/// <param name="noteRecord">The note record.</param>
		public static IReadOnlyList<NoteLabelDto> MapToNoteLabels(NoteRecord noteRecord) => noteRecord.LabelsJson == null ? null : JsonUtility.FromJson<IReadOnlyList<NoteLabelDto>>(noteRecord.LabelsJson);

		/// <summary>
		/// Maps to note clipping.
		/// </summary>
		/// <param name="noteRecord">The note record.</param>
		public static NoteClippingDto MapToNoteClipping(NoteRecord noteRecord)
		{
			// A clipping is reported only when both parts are stored. One side alone maps to no
			// clipping.
			if (noteRecord.ClippingTitleRichText == null || noteRecord.ClippingExcerptRichText == null)
				return null;

			return new NoteClippingDto
			{
				TitleRichText = noteRecord.ClippingTitleRichText,
				ExcerptRichText = noteRecord.ClippingExcerptRichText,
			};
		}

		/// <summary>
		/// Maps a sync heading to a new <see cref="NoteRecord"/>.
		/// </summary>
		/// <param name="heading">The heading.</param>
		/// <param name="userIdAsString">The user's ID as a string.</param>
		/// <returns>A new note record.</returns>
		public static NoteRecord CreateNewNoteRecordFromSyncHeading(NoteHeadingDto heading, string userIdAsString)
		{
			// Records built from a heading start deleted, with a fresh revision token. The stored
			// CreatedBy and ModifiedBy stay null when the creator is the current user, and the
			// mapping code reads that null back as the current user.
			return new NoteRecord()
			{
				ExternalId = heading.ExternalId,
				RevisionToken = NotesCoreUtility.CreateGuidString(),
				ImportId = heading.ImportId,
				CreatedDate = heading.Created,
				ModifiedDate = heading.Created,
				CreatedBy = heading.CreatedBy != userIdAsString ? heading.CreatedBy : null,
				ModifiedBy = heading.CreatedBy != userIdAsString ? heading.CreatedBy : null,
				IsDeleted = true,
				IsTrashed = false,
				Kind = heading.NoteKind.GetValueOrDefault().MapNoteKind(),
				Role = RoleId.User,
			};
		}

		/// <summary>
		/// Maps a sync heading to a new <see cref="NotebookRecord"/>.
		/// </summary>
		/// <param name="heading">The heading.</param>
		/// <param name="userIdAsString">The user's ID as a string.</param>
		/// <returns>A new notebook record.</returns>
		public static NotebookRecord CreateNewNotebookRecordFromSyncHeading(NotebookHeadingDto heading, string userIdAsString)
		{
			return new NotebookRecord()
			{
				ExternalId = heading.ExternalId,
				RevisionToken = NotesCoreUtility.CreateGuidString(),
				ImportId = heading.ImportId,
				CreatedDate = heading.Created,
				ModifiedDate = heading.Created,
				CreatedBy = heading.CreatedBy != userIdAsString ? heading.CreatedBy : null,
				ModifiedBy = heading.CreatedBy != userIdAsString ? heading.CreatedBy : null,
				IsDeleted = true,
				IsTrashed = false,
				Title = "",
				Role = RoleId.User,
			};
		}

		/// <summary>
		/// Creates a new sync item record for a new-style tombstone.
		/// </summary>
		/// <param name="noteId">The note ID.</param>
		/// <returns>The new sync item record.</returns>
		public static SyncItemRecord CreateNewNoteHeadingSyncRecord(long noteId, string modified)
		{
			// Tombstone rows are always marked deleted, and SyncState is set to 1.
			return new SyncItemRecord
			{
				Kind = SyncItemKind.NoteHeading,
				NoteId = noteId,
				IsDeleted = true,
				ModifiedUtc = modified,
				SyncState = SyncItemState.Modified,
			};
		}

		/// <summary>
		/// Creates a new sync item record for a new-style notebook tombstone.
		/// </summary>
		/// <param name="notebookId">The notebook ID.</param>
		/// <returns>The new sync item record.</returns>
		public static SyncItemRecord CreateNewNotebookHeadingSyncRecord(long notebookId, string modified)
		{
			return new SyncItemRecord
			{
				Kind = SyncItemKind.NotebookHeading,
				NotebookId = notebookId,
				IsDeleted = true,
				ModifiedUtc = modified,
				SyncState = SyncItemState.Modified,
			};
		}

		/// <summary>
		/// Creates a new note sync item from a record.
		/// </summary>
		/// <param name="syncItemRecord">The sync item record.</param>
		/// <param name="noteRecord">The note record.</param>
		/// <param name="userId">The user ID.</param>
		/// <param name="mapper">The data mapper.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The new sync item.</returns>
		public static async Task<SyncItemDto> MapToSyncItemAsync(this SyncItemRecord syncItemRecord,
			NoteRecord noteRecord, int userId, INotesDataMapper mapper, CancellationToken cancellationToken)
		{
			// The sync record and the note record must describe the same note. NoteId must be
			// non-null, because its Value builds the sync ID.
			Verify.IsTrue(noteRecord.NoteId == syncItemRecord.NoteId);
			var syncItemDto = new SyncItemDto
			{
				Id = NotesCoreUtility.CreateSyncId(syncItemRecord.NoteId.Value, syncItemRecord.Kind).ToString(),
				Sync = MapToSyncData(syncItemRecord, userId),
				NoteHeading = syncItemRecord.Kind == SyncItemKind.NoteHeading ? MapToNoteHeading(noteRecord, userId) : null,
				NoteContent = syncItemRecord.Kind == SyncItemKind.NoteContent ? MapToNoteContent(noteRecord) : null,
				NoteStyle = syncItemRecord.Kind == SyncItemKind.NoteStyle ? MapToNoteStyle(noteRecord, mapper) : null,
				NoteAnchors = syncItemRecord.Kind == SyncItemKind.NoteAnchors ? MapToSyncNoteAnchors(noteRecord) : null,
				NoteTags = syncItemRecord.Kind == SyncItemKind.NoteTags ? MapToSyncNoteTags(noteRecord) : null,
				NotePlacement = syncItemRecord.Kind == SyncItemKind.NotePlacement ? MapToNotePlacement(noteRecord, mapper) : null,
				NoteLabels = syncItemRecord.Kind == SyncItemKind.NoteLabels ? MapToSyncNoteLabels(noteRecord) : null,
				NoteClipping = syncItemRecord.Kind == SyncItemKind.NoteClipping ? MapToNoteClipping(noteRecord) : null,
			};
			return syncItemDto;
		}

		/// <summary>
		/// Creates a new notebook sync item from a record.
		/// </summary>
		/// <param name="syncItemRecord">The sync item record.</param>
		/// <param name="notebookRecord">The notebook record.</param>
		/// <param name="userId">The user ID.</param>
		/// <param name="mapper">The data mapper.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>The new sync item.</returns>
		public static async Task<SyncItemDto> MapToSyncItemAsync(this SyncItemRecord syncItemRecord,
			NotebookRecord notebookRecord, int userId, INotesDataMapper mapper, CancellationToken cancellationToken)
		{
			// The sync record and the notebook must match. NotebookId must be non-null, because
			// its Value builds the sync ID.
			Verify.IsTrue(notebookRecord.NotebookId == syncItemRecord.NotebookId);
			var syncItemDto = new SyncItemDto
			{
				Id = NotesCoreUtility.CreateSyncId(syncItemRecord.NotebookId.Value, syncItemRecord.Kind).ToString(),
				Sync = MapToSyncData(syncItemRecord, userId),
				NotebookHeading = syncItemRecord.Kind == SyncItemKind.NotebookHeading ? MapToNotebookHeading(notebookRecord, userId) : null,
			};
			return syncItemDto;
		}

		/// <summary>
		/// Creates a note sync item based on the purpose.
		/// </summary>
		/// <param name="syncItemRecord">The sync item record.</param>
		/// <param name="noteRecord">The note record.</param>
		/// <param name="userId">The user ID.</param>
		/// <param name="purpose">The purpose.</param>
		/// <param name="mapper">The data mapper.</param>
		/// <returns>The sync item.</returns>
		public static SyncItemDto CreateNoteSyncItem(SyncItemRecord syncItemRecord, NoteRecord noteRecord, int userId, SyncItemPurpose purpose, INotesDataMapper mapper)
		{
			var kind = syncItemRecord.Kind;
			var syncItem = new SyncItemDto();
			// Without a SyncDocId, the item carries neither an ID nor sync data, and only its
			// payload is filled.
			if (syncItemRecord.SyncDocId != null)
			{
				syncItem.Id = new SyncId(syncItemRecord.SyncDocId, kind).ToString();
				syncItem.Sync = MapToSyncData(syncItemRecord, userId);
			}

			// CreateNew is valid only for heading items; any other kind throws before a payload is
			// built.
			if (purpose == SyncItemPurpose.CreateNew && kind != SyncItemKind.NoteHeading)
				throw new ArgumentException($"Unexpected purpose {purpose} with sync item kind {kind}.");

			switch (kind)
			{
				case SyncItemKind.NoteHeading:
					// Upload omits the creation details and the role from the heading. CreateNew
					// omits the modified time, the trashed flag and the role, and keeps CreatedBy
					// as stored, possibly null, instead of filling in the current user.
					syncItem.NoteHeading = new NoteHeadingDto
					{
						Created = purpose == SyncItemPurpose.Upload ? null : noteRecord.CreatedDate,
						ExternalId = purpose == SyncItemPurpose.Upload ? null : noteRecord.ExternalId,
						ImportId = purpose == SyncItemPurpose.Upload ? null : noteRecord.ImportId,
						CreatedBy = purpose == SyncItemPurpose.CreateNew ? noteRecord.CreatedBy : purpose == SyncItemPurpose.Upload ? null : noteRecord.CreatedBy ?? InvariantConvert.ToInvariantString(userId),
						Modified = purpose == SyncItemPurpose.CreateNew ? null : noteRecord.ModifiedDate,
						IsTrashed = purpose == SyncItemPurpose.CreateNew ? (bool?) null : noteRecord.IsTrashed,
						NoteKind = noteRecord.Kind.MapNoteKind(),
						Role = purpose == SyncItemPurpose.Upload || purpose == SyncItemPurpose.CreateNew ? (Role?) null : noteRecord.Role.MapRole(),
					};
					break;
				case SyncItemKind.NoteContent:
					syncItem.NoteContent = noteRecord.ContentRichText == null ? null : new NoteContentDto { RichText = noteRecord.ContentRichText };
					break;
				case SyncItemKind.NoteStyle:
					syncItem.NoteStyle = MapToNoteStyle(noteRecord, mapper);
					break;
				case SyncItemKind.NoteAnchors:
					syncItem.NoteAnchors = noteRecord.AnchorsJson == null ? null : new NoteAnchorsDto { Items = ServiceJsonUtility.FromJson<IReadOnlyList<NoteAnchorDto>>(noteRecord.AnchorsJson) };
					break;
				case SyncItemKind.NoteTags:
					syncItem.NoteTags = noteRecord.TagsJson == null ? null : new NoteTagsDto { Items = ServiceJsonUtility.FromJson<IReadOnlyList<NoteTagDto>>(noteRecord.TagsJson) };
					break;
				case SyncItemKind.NoteLabels:
					syncItem.NoteLabels = noteRecord.LabelsJson == null ? null : new NoteLabelsDto { Items = ServiceJsonUtility.FromJson<IReadOnlyList<NoteLabelDto>>(noteRecord.LabelsJson) };
					break;
				case SyncItemKind.NotePlacement:
					// Only the exact empty string counts as no placement here. A null
					// NotebookExternalId still produces a placement object.
					syncItem.NotePlacement = noteRecord.NotebookExternalId == "" ? null : new NotePlacementDto
					{
						NotebookId = mapper.GetCachedString(noteRecord.NotebookExternalId),
						Indent = noteRecord.Indent,
						Rank = noteRecord.Rank,
					};
					break;
				case SyncItemKind.NoteClipping:
					syncItem.NoteClipping = noteRecord.ClippingTitleRichText == null || noteRecord.ClippingExcerptRichText == null ? null : new NoteClippingDto
					{
						TitleRichText = noteRecord.ClippingTitleRichText,
						ExcerptRichText = noteRecord.ClippingExcerptRichText,
					};
					break;
				default:
					throw new InvalidOperationException("Unexpected sync item ID: " + syncItem.Id);
			}

			return syncItem;
		}

		/// <summary>
		/// Creates a notebook sync item based on the purpose.
		/// </summary>
		/// <param name="syncItemRecord">The sync item record.</param>
		/// <param name="notebookRecord">The notebook record.</param>
		/// <param name="userId">The user ID.</param>
		/// <param name="purpose">The purpose.</param>
		/// <returns>The sync item.</returns>
		public static SyncItemDto CreateNotebookSyncItem(SyncItemRecord syncItemRecord, NotebookRecord notebookRecord, int userId, SyncItemPurpose purpose)
		{
			var kind = syncItemRecord.Kind;
			var syncItem = new SyncItemDto();
			if (syncItemRecord.SyncDocId != null)
			{
				syncItem.Id = new SyncId(syncItemRecord.SyncDocId, kind).ToString();
				syncItem.Sync = MapToSyncData(syncItemRecord, userId);
			}

			// As with notes, CreateNew is accepted only for a heading.
			if (purpose == SyncItemPurpose.CreateNew && kind != SyncItemKind.NotebookHeading)
				throw new ArgumentException($"Unexpected purpose {purpose} with sync item kind {kind}.");

			if (kind == SyncItemKind.NotebookHeading)
			{
				// CreateNew also leaves out the title. Upload leaves out the creation details, the
				// import ID and the role.
				syncItem.NotebookHeading = new NotebookHeadingDto
				{
					Created = purpose == SyncItemPurpose.Upload ? null : notebookRecord.CreatedDate,
					ExternalId = purpose == SyncItemPurpose.Upload ? null : notebookRecord.ExternalId,
					CreatedBy = purpose == SyncItemPurpose.CreateNew || purpose == SyncItemPurpose.Upload ? null : notebookRecord.CreatedBy ?? InvariantConvert.ToInvariantString(userId),
					Modified = purpose == SyncItemPurpose.CreateNew ? null : notebookRecord.ModifiedDate,
					IsTrashed = purpose == SyncItemPurpose.CreateNew ? (bool?) null : notebookRecord.IsTrashed,
					Title = purpose == SyncItemPurpose.CreateNew ? null : notebookRecord.Title,
					ImportId = purpose == SyncItemPurpose.Upload ? null : notebookRecord.ImportId,
					Role = purpose == SyncItemPurpose.Upload || purpose == SyncItemPurpose.CreateNew ? (Role?) null : notebookRecord.Role.MapRole(),
				};
			}
			else
			{
				throw new InvalidOperationException("Unexpected sync item ID: " + syncItem.Id);
			}

			return syncItem;
		}

		/// <summary>
		/// ColumnNames lists the record columns changed by the update. ModifiedNotebookIds lists
		/// the notebooks whose contents the note affected.
		/// </summary>
		public sealed class NoteRecordUpdateData
		{
			public ICollection<string> ColumnNames { get; set; }
			public ICollection<string> ModifiedNotebookIds { get; set; }
		}

		/// <summary>
		/// Updates the note record based on a sync item.
		/// </summary>
		/// <param name="noteRecord">The note record.</param>
		/// <param name="kind">The kind.</param>
		/// <param name="syncItem">The sync item.</param>
		/// <param name="userIdAsString">The user ID as a string.</param>
		/// <param name="mapper">The note data mapper.</param>
		/// <param name="digitalLibraryService">The digital library service.</param>
		/// <param name="logger">The logger.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public static async Task<NoteRecordUpdateData> UpdateNoteRecordAsync(NoteRecord noteRecord, SyncItemKind kind, SyncItemDto syncItem, string userIdAsString, INotesDataMapper mapper, INotesDigitalLibraryService digitalLibraryService, Logger logger, CancellationToken cancellationToken)
		{
			var updatedColumns = new List<string>();

			// A missing IsDeleted counts as not deleted. When it is true, each payload column
			// below is cleared to its empty value, and the payload object is not read.
			var isDeleted = syncItem.Sync.IsDeleted.GetValueOrDefault();

			// The original notebook is captured before any change, so the caller learns which
			// notebook lost the note if the placement moves or is removed.
			var modifiedNotebookIds = new List<string>();
			if (!string.IsNullOrEmpty(noteRecord.NotebookExternalId))
				modifiedNotebookIds.Add(noteRecord.NotebookExternalId);

			switch (kind)
			{
				case SyncItemKind.NoteHeading:
					// The deleted flag is applied even when the heading payload is null. The other
					// heading fields change only when a heading is present.
					if (noteRecord.IsDeleted != isDeleted)
					{
						noteRecord.IsDeleted = isDeleted;
						updatedColumns.Add("IsDeleted");
					}

					var heading = syncItem.NoteHeading;
					if (heading != null)
					{
						// A missing IsTrashed in the heading means not trashed.
						if (noteRecord.IsTrashed != heading.IsTrashed.GetValueOrDefault())
						{
							noteRecord.IsTrashed = heading.IsTrashed.GetValueOrDefault();
							updatedColumns.Add("IsTrashed");
						}

						var kindId = heading.NoteKind.GetValueOrDefault().MapNoteKind();
						if (noteRecord.Kind != kindId)
						{
							noteRecord.Kind = kindId;
							updatedColumns.Add("Kind");
						}

						var roleId = heading.Role.MapRole();
						if (noteRecord.Role != roleId)
						{
							noteRecord.Role = roleId;
							updatedColumns.Add("Role");
						}
					}

					break;
				case SyncItemKind.NoteContent:
					string content = null;
					if (!isDeleted)
					{
						content = syncItem.NoteContent.RichText;
						Verify.IsNotNull(content);
					}

					if (noteRecord.ContentRichText != content)
					{
						noteRecord.ContentRichText = content;

						// FoldedContent is recomputed only when the content changes, and is always
						// reported together with ContentRichText. A null content is passed through
						// when the item is deleted.
						noteRecord.FoldedContent = await NotesCoreUtility.GetFoldedContentAsync(content, digitalLibraryService, logger, cancellationToken).ConfigureAwait(false);

						updatedColumns.Add("ContentRichText");
						updatedColumns.Add("FoldedContent");
					}

					break;
				case SyncItemKind.NoteStyle:
					int? indicatorId = null;
					int? colorId = null;
					int? styleId = null;
					if (!isDeleted)
					{
						var style = syncItem.NoteStyle;
						Verify.IsNotNull(style.Indicator);
						indicatorId = mapper.GetNoteIndicatorId(style.Indicator.Value.ToString());
						Verify.IsNotNull(style.Color);
						colorId = mapper.GetNoteColorId(style.Color.Value.ToString());
						Verify.IsNotNull(style.Highlight);
						// The highlight and markup style are joined back into one stored style
						// name, the inverse of the split in MapToNoteStyle.
						styleId = mapper.GetNoteStyleId(style.Highlight.Value.GetInternalNoteStyleName(style.MarkupStyle));
					}

					if (noteRecord.NoteIndicatorId != indicatorId)
					{
						noteRecord.NoteIndicatorId = indicatorId;
						updatedColumns.Add("NoteIndicatorId");
					}

					if (noteRecord.NoteColorId != colorId)
					{
						noteRecord.NoteColorId = colorId;
						updatedColumns.Add("NoteColorId");
					}

					if (noteRecord.NoteStyleId != styleId)
					{
						noteRecord.NoteStyleId = styleId;
						updatedColumns.Add("NoteStyleId");
					}

					break;
				case SyncItemKind.NoteAnchors:
					string anchorsJson = null;
					if (!isDeleted)
					{
						var anchors = syncItem.NoteAnchors.Items;
						Verify.IsNotNull(anchors);
						anchorsJson = anchors.ToJson();
					}

					if (noteRecord.AnchorsJson != anchorsJson)
					{
						noteRecord.AnchorsJson = anchorsJson;
						updatedColumns.Add("AnchorsJson");
					}

					break;
				case SyncItemKind.NoteTags:
					string tagsJson = null;
					if (!isDeleted)
					{
						var tags = syncItem.NoteTags.Items;
						Verify.IsNotNull(tags);
						tagsJson = tags.ToJson();
					}

					if (noteRecord.TagsJson != tagsJson)
					{
						noteRecord.TagsJson = tagsJson;
						updatedColumns.Add("TagsJson");
					}

					break;
				case SyncItemKind.NotePlacement:
					// A deleted placement is stored as "", rank 0 and indent 0 rather than nulls.
					string notebookExternalId = "";
					long rank = 0;
					int indent = 0;
					if (!isDeleted)
					{
						var placement = syncItem.NotePlacement;
						notebookExternalId = placement.NotebookId;
						Verify.IsFalse(string.IsNullOrEmpty(notebookExternalId));
						Verify.IsNotNull(placement.Rank);
						rank = placement.Rank.Value;
						Verify.IsNotNull(placement.Indent);
						indent = placement.Indent.Value;
					}

					if (noteRecord.NotebookExternalId != notebookExternalId)
					{
						noteRecord.NotebookExternalId = notebookExternalId;
						updatedColumns.Add("NotebookExternalId");
					}

					if (noteRecord.Rank != rank)
					{
						noteRecord.Rank = rank;
						updatedColumns.Add("Rank");
					}

					if (noteRecord.Indent != indent)
					{
						noteRecord.Indent = indent;
						updatedColumns.Add("Indent");
					}

					break;
				case SyncItemKind.NoteLabels:
					string labelsJson = null;
					if (!isDeleted)
					{
						var labels = syncItem.NoteLabels.Items;
						Verify.IsNotNull(labels);
						labelsJson = labels.ToJson();
					}

					if (noteRecord.LabelsJson != labelsJson)
					{
						noteRecord.LabelsJson = labelsJson;
						updatedColumns.Add("LabelsJson");
					}

					break;
				case SyncItemKind.NoteClipping:
					string clippingTitleRichText = null;
					string clippingExcerptRichText = null;
					if (!isDeleted)
					{
						clippingTitleRichText = syncItem.NoteClipping.TitleRichText;
						clippingExcerptRichText = syncItem.NoteClipping.ExcerptRichText;
						// Only the excerpt is required. A null title is stored as given, although
						// MapToNoteClipping then reports no clipping.
						Verify.IsNotNull(clippingExcerptRichText);
					}

					if (noteRecord.ClippingTitleRichText != clippingTitleRichText)
					{
						noteRecord.ClippingTitleRichText = clippingTitleRichText;
						updatedColumns.Add("ClippingTitleRichText");
					}

					if (noteRecord.ClippingExcerptRichText != clippingExcerptRichText)
					{
						noteRecord.ClippingExcerptRichText = clippingExcerptRichText;
						updatedColumns.Add("ClippingExcerptRichText");
					}

					break;
				default:
					throw new InvalidOperationException($"Unexpected kind: {kind}");
			}

			// This check runs after the record has already been changed, so on failure the caller
			// must discard the modified record.
			if (syncItem.Sync.User == null)
				throw new InvalidOperationException("Unexpected sync user specified.");

			// ModifiedDate and ModifiedBy advance when the record has no ModifiedDate yet, or when
			// the incoming time is ordinally later and the change is not only a move within a
			// notebook. Ordinal comparison orders the timestamps correctly only while they share
			// one fixed-width format. If the only changed columns are NotebookExternalId and/or
			// Rank, the dates stay as they are. An item that changed nothing (zero columns) still
			// advances them, so a newer no-op sync still refreshes the modified stamp.
			if (noteRecord.ModifiedDate == null || (string.CompareOrdinal(noteRecord.ModifiedDate, syncItem.Sync.Modified) < 0 && (updatedColumns.Count == 0 || updatedColumns.Any(x => !s_suppressModifiedColumnNames.Contains(x)))))
			{
				if (noteRecord.ModifiedDate != syncItem.Sync.Modified)
				{
					noteRecord.ModifiedDate = syncItem.Sync.Modified;
					updatedColumns.Add("ModifiedDate");
				}

				// A change made by the current user stores a null ModifiedBy, which is read back
				// as the current user.
				var modifiedByUser = syncItem.Sync.User == userIdAsString ? null : syncItem.Sync.User;
				if (noteRecord.ModifiedBy != modifiedByUser)
				{
					noteRecord.ModifiedBy = modifiedByUser;
					updatedColumns.Add("ModifiedBy");
				}
			}

			// The notebook the note now belongs to is added after the switch, so a placement
			// change reports both the old and the new notebook. It is not added again when it
			// equals the original. Example: moving from "a" to "b" yields ["a", "b"]; staying in
			// "a" yields ["a"]; removing the placement yields ["a"].
			if (!string.IsNullOrEmpty(noteRecord.NotebookExternalId) && noteRecord.NotebookExternalId != modifiedNotebookIds.FirstOrDefault())
				modifiedNotebookIds.Add(noteRecord.NotebookExternalId);

			return new NoteRecordUpdateData { ColumnNames = updatedColumns, ModifiedNotebookIds = modifiedNotebookIds };
		}

		/// <summary>
		/// Updates the notebook record based on a sync item.
		/// </summary>
		/// <param name="notebookRecord">The notebook record.</param>
		/// <param name="syncItem">The sync item.</param>
		/// <param name="userIdAsString">The user ID as a string.</param>
		/// <param name="mapper">The note data mapper.</param>
		/// <param name="logger">The logger.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public static async Task<ICollection<string>> UpdateNotebookRecordAsync(NotebookRecord notebookRecord, SyncItemDto syncItem, string userIdAsString, INotesDataMapper mapper, Logger logger, CancellationToken cancellationToken)
		{
			var updatedColumns = new List<string>();

			// The kind comes from the item's own sync ID, unlike the note variant, which takes it
			// as a parameter.
			var syncId = syncItem.GetSyncId();
			var kind = syncId.Kind;

			if (kind == SyncItemKind.NotebookHeading)
			{
				// As with notes, a missing IsDeleted counts as false, and the trashed flag, title
				// and role change only when a heading is present.
				var isDeleted = syncItem.Sync.IsDeleted.GetValueOrDefault();
				if (notebookRecord.IsDeleted != isDeleted)
				{
					notebookRecord.IsDeleted = isDeleted;
					updatedColumns.Add("IsDeleted");
				}

				var heading = syncItem.NotebookHeading;
				if (heading != null)
				{
					if (notebookRecord.IsTrashed != heading.IsTrashed.GetValueOrDefault())
					{
						notebookRecord.IsTrashed = heading.IsTrashed.GetValueOrDefault();
						updatedColumns.Add("IsTrashed");
					}

					if (notebookRecord.Title != heading.Title)
					{
						notebookRecord.Title = heading.Title;
						updatedColumns.Add("Title");
					}

					var roleId = heading.Role.MapRole();
					if (notebookRecord.Role != roleId)
					{
						notebookRecord.Role = roleId;
						updatedColumns.Add("Role");
					}
				}
			}
			else
			{
				throw new InvalidOperationException($"Unexpected kind: {kind}");
			}

			if (syncItem.Sync.User == null)
				throw new InvalidOperationException("Unexpected sync user specified.");

			// Unlike notes, a notebook's ModifiedDate advances only for a strictly later ordinal
			// timestamp; there is no null-record case and no suppressed columns. The column is
			// reported whenever the date advances.
			if (string.CompareOrdinal(notebookRecord.ModifiedDate, syncItem.Sync.Modified) < 0)
			{
				notebookRecord.ModifiedDate = syncItem.Sync.Modified;
				updatedColumns.Add("ModifiedDate");

				var modifiedByUser = syncItem.Sync.User == userIdAsString ? null : syncItem.Sync.User;
				if (notebookRecord.ModifiedBy != modifiedByUser)
				{
					notebookRecord.ModifiedBy = modifiedByUser;
					updatedColumns.Add("ModifiedBy");
				}
			}

			return updatedColumns;
		}

		/// <summary>
		/// Gets the resource version ID associated with the specified resource ID and version.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="resourceId">The resource ID.</param>
		/// <param name="resourceVersion">The resource version.</param>
		/// <returns>The resource version ID.</returns>
		public static long GetResourceVersionId(this INotesDataMapper mapper, string resourceId, string resourceVersion) => mapper.TryGetResourceVersionId(resourceId, resourceVersion, true).Value;

		/// <summary>
		/// Gets the data type ID associated with the specified type name.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="dataTypeName">The data type name.</param>
		/// <returns>The data type ID.</returns>
		public static int GetDataTypeId(this INotesDataMapper mapper, string dataTypeName) => mapper.TryGetDataTypeId(dataTypeName, true).Value;

		/// <summary>
		/// Gets the language ID associated with the specified type name.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="languageName">The language name.</param>
		/// <returns>The language ID.</returns>
		public static int GetLanguageId(this INotesDataMapper mapper, string languageName) => mapper.TryGetLanguageId(languageName, true).Value;

		/// <summary>
		/// Gets the resource ID ID associated with the specified resource ID.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="resourceId">The resource ID.</param>
		/// <returns>The resource ID ID.</returns>
		public static int GetResourceIdId(this INotesDataMapper mapper, string resourceId) => mapper.TryGetResourceIdId(resourceId, true).Value;

		/// <summary>
		/// Gets the workflow template ID ID associated with the specified template ID.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="templateId">The template ID.</param>
		/// <returns>The template ID ID.</returns>
		public static int GetWorkflowTemplateIdId(this INotesDataMapper mapper, string templateId) => mapper.TryGetWorkflowTemplateIdId(templateId, true).Value;

		/// <summary>
		/// Gets the workflow key ID associated with the specified key.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="key">The key.</param>
		/// <returns>The key ID.</returns>
		public static int GetWorkflowKeyId(this INotesDataMapper mapper, string key) => mapper.TryGetWorkflowKeyId(key, true).Value;

		/// <summary>
		/// Gets the guide section ID associated with the specified section.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="section">The section.</param>
		/// <returns>The section ID.</returns>
		public static int GetGuideSectionId(this INotesDataMapper mapper, string section) => mapper.TryGetGuideSectionId(section, true).Value;

		/// <summary>
		/// Gets the input ID associated with the specified input.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="inputId">The input.</param>
		/// <returns>The input ID.</returns>
		public static int GetInputIdId(this INotesDataMapper mapper, string inputId) => mapper.TryGetInputIdId(inputId, true).Value;

		/// <summary>
		/// Gets the tag ID associated with the specified tag.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="tagText">The tag text.</param>
		/// <returns>The tag ID.</returns>
		public static int GetTagId(this INotesDataMapper mapper, string tagText) => mapper.TryGetTagId(tagText, true).Value;

		/// <summary>
		/// Tries to get the resource version ID associated with the specified resource ID and version.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="resourceId">The resource ID.</param>
		/// <param name="resourceVersion">The resource version.</param>
		/// <returns>The resource version ID, or null if the resource version ID cannot be found.</returns>
		public static long? TryGetResourceVersionId(this INotesDataMapper mapper, string resourceId, string resourceVersion) => mapper.TryGetResourceVersionId(resourceId, resourceVersion, false);

		/// <summary>
		/// Tries to get the data type ID associated with the specified type name.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="dataTypeName">The data type name.</param>
		/// <returns>The data type ID, or null if the data type ID cannot be found.</returns>
		public static int? TryGetDataTypeId(this INotesDataMapper mapper, string dataTypeName) => mapper.TryGetDataTypeId(dataTypeName, false);

		/// <summary>
		/// Tries to get the language ID associated with the specified type name.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="languageName">The language name.</param>
		/// <returns>The language ID, or null if the language ID cannot be found.</returns>
		public static int? TryGetLanguageId(this INotesDataMapper mapper, string languageName) => mapper.TryGetLanguageId(languageName, false);

		/// <summary>
		/// Tries to get the resource ID ID associated with the specified resource ID.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="resourceId">The resource ID.</param>
		/// <returns>The resource ID ID, or null if the resource ID ID cannot be found.</returns>
		public static int? TryGetResourceIdId(this INotesDataMapper mapper, string resourceId) => mapper.TryGetResourceIdId(resourceId, false);

		/// <summary>
		/// Tries to get the workflow template ID ID associated with the specified template ID.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="templateId">The template ID.</param>
		/// <returns>The template ID ID, or null if the template ID ID cannot be found.</returns>
		public static int? TryGetWorkflowTemplateIdId(this INotesDataMapper mapper, string templateId) => mapper.TryGetWorkflowTemplateIdId(templateId, false);

		/// <summary>
		/// Tries to get the workflow key ID associated with the specified key.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="key">The key.</param>
		/// <returns>The key ID, or null if the key ID cannot be found.</returns>
		public static int? TryGetWorkflowKeyId(this INotesDataMapper mapper, string key) => mapper.TryGetWorkflowKeyId(key, false);

		/// <summary>
		/// Tries to get the guide section ID associated with the specified section.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="section">The section.</param>
		/// <returns>The section ID, or null if the section ID cannot be found.</returns>
		public static int? TryGetGuideSectionId(this INotesDataMapper mapper, string section) => mapper.TryGetGuideSectionId(section, false);

		/// <summary>
		/// Tries to get the input ID associated with the specified input.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="inputId">The input.</param>
		/// <returns>The input ID, or null if the input ID cannot be found.</returns>
		public static int? TryGetInputIdId(this INotesDataMapper mapper, string inputId) => mapper.TryGetInputIdId(inputId, false);

		/// <summary>
		/// Tries to get the tag ID associated with the specified tag.
		/// </summary>
		/// <param name="mapper">The IIdMapper.</param>
		/// <param name="tagText">The tag text.</param>
		/// <returns>The tag ID, or null if the tag ID cannot be found.</returns>
		public static int? TryGetTagId(this INotesDataMapper mapper, string tagText) => mapper.TryGetTagId(tagText, false);

		private static NoteKey DoCreateNoteKeyForNoteRecord(NoteRecord noteRecord, FoundNoteInfo noteInfo, NoteSort? sort, string filter, bool next)
		{
			// When next is true, the key points just past this record. Ascending sorts add one to
			// the ID and descending sorts subtract one, so a page that resumes from the key skips
			// this record. Example: for NoteId 42, CreatedAsc gives 43 and CreatedDesc gives 41.
			var inc = next ? 1 : 0;
			if (!sort.HasValue)
				return NoteKey.CreateForNoteId(noteRecord.NoteId + inc);

			if (sort == NoteSort.CreatedDesc)
				return NoteKey.CreateForCreatedDesc(noteRecord.CreatedDate, noteRecord.NoteId - inc);
			if (sort == NoteSort.CreatedAsc)
				return NoteKey.CreateForCreatedAsc(noteRecord.CreatedDate, noteRecord.NoteId + inc);
			if (sort == NoteSort.ModifiedDesc)
				return NoteKey.CreateForModifiedDesc(noteRecord.ModifiedDate, noteRecord.NoteId - inc);
			if (sort == NoteSort.ModifiedAsc)
				return NoteKey.CreateForModifiedAsc(noteRecord.ModifiedDate, noteRecord.NoteId + inc);
			if (sort == NoteSort.Placement)
				return NoteKey.CreateForPlacement(noteRecord.NotebookExternalId, noteRecord.Rank, noteRecord.NoteId + inc);
			// Reference and TextRange keys read from noteInfo, so a caller using these sorts must
			// pass a non-null FoundNoteInfo. The filter is embedded so that a continued page
			// applies the same filter.
			if (sort == NoteSort.Reference)
				return NoteKey.CreateForReference(filter, noteInfo.ReferenceSortKey, noteRecord.NoteId + inc);
			if (sort == NoteSort.TextRange)
				return NoteKey.CreateForTextRange(filter, noteInfo.TextRangeOffset, noteRecord.NoteId + inc);

			throw new InvalidOperationException($"Unexpected sort: {sort}");
		}

		private static NotebookKey DoCreateNotebookKeyForNotebookRecord(NotebookRecord notebookRecord, NotebookSort? sort, bool next)
		{
			// This follows the same rule as note keys: add one to the ID for ascending sorts and
			// subtract one for descending sorts when next is true, so paging resumes past this
			// notebook.
			var inc = next ? 1 : 0;
			if (!sort.HasValue)
				return NotebookKey.CreateForNotebookId(notebookRecord.NotebookId + inc);

			if (sort == NotebookSort.CreatedDesc)
				return NotebookKey.CreateForCreatedDesc(notebookRecord.CreatedDate, notebookRecord.NotebookId - inc);
			if (sort == NotebookSort.CreatedAsc)
				return NotebookKey.CreateForCreatedAsc(notebookRecord.CreatedDate, notebookRecord.NotebookId + inc);
			if (sort == NotebookSort.ModifiedDesc)
				return NotebookKey.CreateForModifiedDesc(notebookRecord.ModifiedDate, notebookRecord.NotebookId - inc);
			if (sort == NotebookSort.ModifiedAsc)
				return NotebookKey.CreateForModifiedAsc(notebookRecord.ModifiedDate, notebookRecord.NotebookId + inc);
			if (sort == NotebookSort.Title)
				return NotebookKey.CreateForTitle(notebookRecord.Title, notebookRecord.NotebookId + inc);

			throw new InvalidOperationException($"Unexpected sort: {sort}");
		}

		private static SyncDataDto MapToSyncData(SyncItemRecord syncItemRecord, int userId) =>
			new SyncDataDto
			{
				IsDeleted = syncItemRecord.IsDeleted ? (bool?) true : null,
				Modified = syncItemRecord.ModifiedUtc,
				RevisionNumber = syncItemRecord.RevisionNumber,
				User = InvariantConvert.ToInvariantString(syncItemRecord.LastEditorId ?? userId),
				Epoch = syncItemRecord.Epoch,
				Extra = syncItemRecord.ExtraJson == null ? null : ServiceJsonUtility.FromJson<JObject>(syncItemRecord.ExtraJson),
			};

		private static NoteHeadingDto MapToNoteHeading(NoteRecord noteRecord, int userId) =>
			new NoteHeadingDto
			{
				Created = noteRecord.CreatedDate,
				ExternalId = noteRecord.ExternalId,
				CreatedBy = noteRecord.CreatedBy ?? InvariantConvert.ToInvariantString(userId),
				Modified = noteRecord.ModifiedDate,
				IsTrashed = noteRecord.IsTrashed ? (bool?) true : null,
				NoteKind = noteRecord.Kind.MapNoteKind(),
				Role = noteRecord.Role.MapRole(),
				ImportId = noteRecord.ImportId,
			};

		private static NoteAnchorsDto MapToSyncNoteAnchors(NoteRecord noteRecord)
		{
			var items = MapToNoteAnchors(noteRecord);
			if (items != null)
				return new NoteAnchorsDto { Items = items };

			return null;
		}

		private static NoteTagsDto MapToSyncNoteTags(NoteRecord noteRecord)
		{
			var items = MapToNoteTags(noteRecord);
			if (items != null)
				return new NoteTagsDto { Items = items };

			return null;
		}

		private static NoteLabelsDto MapToSyncNoteLabels(NoteRecord noteRecord)
		{
			var items = MapToNoteLabels(noteRecord);
			if (items != null)
				return new NoteLabelsDto { Items = items };

			return null;
		}

		private static NotebookHeadingDto MapToNotebookHeading(NotebookRecord notebookRecord, int userId) =>
			new NotebookHeadingDto
			{
				Created = notebookRecord.CreatedDate,
				ExternalId = notebookRecord.ExternalId,
				CreatedBy = notebookRecord.CreatedBy ?? InvariantConvert.ToInvariantString(userId),
				Modified = notebookRecord.ModifiedDate,
				IsTrashed = notebookRecord.IsTrashed,
				Title = notebookRecord.Title,
				Role = notebookRecord.Role.MapRole(),
			};

		// We don't want to update ModifiedDate when these columns are the only updated columns.
		private static readonly HashSet<string> s_suppressModifiedColumnNames = new HashSet<string> { "NotebookExternalId", "Rank" };
	}
}
