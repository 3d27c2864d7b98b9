/*
 * Applies one synced change to a note row in the local Sqlite store, and builds that store's
 * schema from scratch. UpdateNoteAsync has NotesDataUtility apply the sync item to the in-memory
 * note record, which reports the changed columns and notebooks. It then writes only those columns
 * plus a fresh revision token, and queues the note for anchor regeneration. It also rebuilds the
 * note's tag links and stamps each affected notebook, while the caller's change tracker collects
 * every column name written. CreateDatabase creates all tables and indexes in one batch, then
 * records the schema version in Info.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.Data;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Torbevex.Reflection;
using Libronix.Utility;
using Libronix.Utility.Logging;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// Note repository implementation backed by Sqlite.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>, INotesCommonRepository
	{
		/// <summary>
		/// Persists one sync item into an existing note row. The record is changed in memory first
		/// and written afterwards, so every statement below reads values already set by
		/// NotesDataUtility. The tracker gets RevisionToken right away and the other modified names
		/// only after all writes have run.
		/// </summary>
		private async Task UpdateNoteAsync(DbConnector connector, NoteRecord noteRecord, SyncItemKind kind, SyncItemDto item, ChangeTracker tracker,
			bool integrate, CancellationToken cancellationToken)
		{
			// Captured once and used as the key for every statement below, including the
			// notebook-independent tag and anchor tables.
			var noteId = noteRecord.NoteId;
			// The mapper is bound to the same connector, so the tag lookups further down go
			// through the same connection as the writes.
			var mapper = CreateNotesDataMapper(connector);
			// Returns the names of the columns it changed on noteRecord and the external ids of
			// notebooks the change touched. Those two lists drive every conditional write that
			// follows.
			var updateData = await NotesDataUtility.UpdateNoteRecordAsync(noteRecord, kind, item, m_userIdAsString, mapper,
				m_digitalLibraryService, Log, cancellationToken).ConfigureAwait(false);
			var modifiedColumnNames = updateData.ColumnNames;

			// A new token is issued on every update, even when no other column changed. This also
			// guarantees columnValues holds at least one entry, so the generated set clause is
			// never empty.
			noteRecord.RevisionToken = NotesCoreUtility.CreateGuidString();
			tracker.AddColumnName("RevisionToken");

			// Order is kept so the set clause lists columns in the order added. Each name doubles
			// as its parameter name in the statement.
			var columnValues = new List<(string ColumnName, object Value)>();
			columnValues.Add(("RevisionToken", noteRecord.RevisionToken));
			// Only columns reported as modified are written. For example, if the report holds just
			// ContentRichText and FoldedContent, the set clause has three assignments: the token
			// plus those two.
			if (modifiedColumnNames.Contains("ModifiedDate"))
				columnValues.Add(("ModifiedDate", noteRecord.ModifiedDate));
			if (modifiedColumnNames.Contains("ModifiedBy"))
				columnValues.Add(("ModifiedBy", noteRecord.ModifiedBy));
			if (modifiedColumnNames.Contains("IsDeleted"))
				columnValues.Add(("IsDeleted", noteRecord.IsDeleted));
			if (modifiedColumnNames.Contains("IsTrashed"))
				columnValues.Add(("IsTrashed", noteRecord.IsTrashed));
			// Kind is stored as the integer produced by NoteKindIdMapper, matching the int column
			// in the Notes table, not the record's own representation.
			if (modifiedColumnNames.Contains("Kind"))
				columnValues.Add(("Kind", NoteKindIdMapper.Map(noteRecord.Kind)));
			if (modifiedColumnNames.Contains("ContentRichText"))
				columnValues.Add(("ContentRichText", noteRecord.ContentRichText));
			if (modifiedColumnNames.Contains("FoldedContent"))
				columnValues.Add(("FoldedContent", noteRecord.FoldedContent));
			if (modifiedColumnNames.Contains("NoteIndicatorId"))
				columnValues.Add(("NoteIndicatorId", noteRecord.NoteIndicatorId));
			if (modifiedColumnNames.Contains("NoteColorId"))
				columnValues.Add(("NoteColorId", noteRecord.NoteColorId));
			if (modifiedColumnNames.Contains("NoteStyleId"))
				columnValues.Add(("NoteStyleId", noteRecord.NoteStyleId));
			if (modifiedColumnNames.Contains("AnchorsJson"))
				columnValues.Add(("AnchorsJson", noteRecord.AnchorsJson));
			if (modifiedColumnNames.Contains("AnchorDataTypeId"))
				columnValues.Add(("AnchorDataTypeId", noteRecord.AnchorDataTypeId));
			if (modifiedColumnNames.Contains("AnchorLanguageId"))
				columnValues.Add(("AnchorLanguageId", noteRecord.AnchorLanguageId));
			if (modifiedColumnNames.Contains("AnchorResourceIdId"))
				columnValues.Add(("AnchorResourceIdId", noteRecord.AnchorResourceIdId));
			if (modifiedColumnNames.Contains("AnchorWorkflowTemplateIdId"))
				columnValues.Add(("AnchorWorkflowTemplateIdId", noteRecord.AnchorWorkflowTemplateIdId));
			if (modifiedColumnNames.Contains("AnchorWorkflowKeyId"))
				columnValues.Add(("AnchorWorkflowKeyId", noteRecord.AnchorWorkflowKeyId));
			if (modifiedColumnNames.Contains("AnchorGuideSectionId"))
				columnValues.Add(("AnchorGuideSectionId", noteRecord.AnchorGuideSectionId));
			if (modifiedColumnNames.Contains("AnchorInputIdId"))
				columnValues.Add(("AnchorInputIdId", noteRecord.AnchorInputIdId));
			if (modifiedColumnNames.Contains("AnchorBibleBook"))
				columnValues.Add(("AnchorBibleBook", noteRecord.AnchorBibleBook));
			if (modifiedColumnNames.Contains("TagsJson"))
				columnValues.Add(("TagsJson", noteRecord.TagsJson));
			if (modifiedColumnNames.Contains("NotebookExternalId"))
				columnValues.Add(("NotebookExternalId", noteRecord.NotebookExternalId));
			if (modifiedColumnNames.Contains("Indent"))
				columnValues.Add(("Indent", noteRecord.Indent));
			if (modifiedColumnNames.Contains("Rank"))
				columnValues.Add(("Rank", noteRecord.Rank));
			if (modifiedColumnNames.Contains("LabelsJson"))
				columnValues.Add(("LabelsJson", noteRecord.LabelsJson));
			if (modifiedColumnNames.Contains("ClippingTitleRichText"))
				columnValues.Add(("ClippingTitleRichText", noteRecord.ClippingTitleRichText));
			if (modifiedColumnNames.Contains("ClippingExcerptRichText"))
				columnValues.Add(("ClippingExcerptRichText", noteRecord.ClippingExcerptRichText));
			if (modifiedColumnNames.Contains("Role"))
				columnValues.Add(("Role", noteRecord.Role));

			// The update statement writes the new revision token and the columns reported as
			// modified. Column names come only from the fixed literals above, never from input, and
			// each value is bound as a parameter of the same name; NoteId is appended last for the
			// where clause.
			connector.ExecuteNoCache($@"
				update Notes set {StringUtility.Join(columnValues.Select(x => x.ColumnName + " = @" + x.ColumnName), ", ")}
				where NoteId = @NoteId;", columnValues.Append(("NoteId", noteId)));

			// Ensure the note gets anchors re-generated if appropriate.
			if (modifiedColumnNames.Contains("AnchorsJson"))
			{
				// The insert leaves an existing row alone and starts a new one at zero, and the
				// update then adds one. A first change yields RefCount 1 and a second change
				// before processing yields 2. This relies on NoteId being the primary key of
				// NeedsAnchorUpdateNotes.
				connector.Execute(@"
					insert or ignore into NeedsAnchorUpdateNotes (NoteId, RefCount) values (@NoteId, 0);
					update NeedsAnchorUpdateNotes set RefCount = RefCount + 1 where NoteId = @NoteId;
					", ("NoteId", noteId));
			}

			// update tags, if changed
			if (modifiedColumnNames.Contains("TagsJson"))
			{
				// All existing links are cleared first, so tags removed from the note disappear.
				// This runs even for a deleted note, which therefore ends with no tag rows.
				connector.Execute(@"
					delete from NoteTags
					where NoteId = @NoteId;", ("NoteId", noteId));

				// A deleted note gets no new links, so it drops out of tag queries once TagsJson
				// changes.
				if (!noteRecord.IsDeleted)
				{
					// A null result leaves the note with no tag links after the delete above.
					var noteTags = NotesDataUtility.MapToNoteTags(noteRecord);
					if (noteTags != null)
					{
						// NoteTags has no unique index, so collecting ids in a set prevents
						// duplicate rows. Two tags that resolve to the same id produce a single
						// insert.
						var tagIds = new HashSet<int>();
						foreach (var noteTag in noteTags)
							tagIds.Add(NotesDataUtility.GetTagId(mapper, noteTag.Plain.Text));
						foreach (var tagId in tagIds)
						{
							// One insert per distinct tag id, pairing it with this note.
							connector.Execute(@"
								insert into NoteTags (NoteId, TagId)
								values (@NoteId, @TagId);", ("NoteId", noteId), ("TagId", tagId));
						}
					}
				}
			}

			// Each notebook reported by the update gets its modification stamp from the sync item
			// itself, not from the note row, plus its own freshly generated revision token.
			foreach (var modifiedNotebookId in updateData.ModifiedNotebookIds)
			{
				// ModifiedBy is stored as null when the sync item's user equals the local user id,
				// and as that user otherwise. This mirrors how the local user is left implicit.
				connector.Execute(@"update Notebooks set ModifiedDate = @ModifiedDate, ModifiedBy = @ModifiedBy, RevisionToken = @RevisionToken where ExternalId = @ModifiedNotebookId;",
					("ModifiedDate", item.Sync.Modified), ("ModifiedBy", item.Sync.User == m_userIdAsString ? null : item.Sync.User),
					("RevisionToken", NotesCoreUtility.CreateGuidString()), ("ModifiedNotebookId", modifiedNotebookId));
			}

			// Added only after every write has run, so the tracker reports the modified columns
			// together with RevisionToken.
			tracker.AddColumnNames(modifiedColumnNames);
		}

		/// <summary>
		/// Creates a new database.
		/// </summary>
		public static void CreateDatabase(DbConnector connector)
		{
			// Creates the full schema in one uncached batch. Notes and Notebooks are linked by
			// NotebookExternalId to ExternalId text, not by integer key. Name-like values such as
			// indicators, colors, styles, data types, languages, resource ids, workflow ids, guide
			// sections and input ids live in small lookup tables with unique indexes. Notes stores
			// their integer ids. SyncItems allows one row per SyncDocId and Kind pair, and
			// NeedsAnchorUpdateNotes keys on NoteId so the insert-or-ignore counting in
			// UpdateNoteAsync works. BibleDataTypeInfo is seeded with exactly one row so later
			// reads always find a row to use.
			connector.ExecuteNoCache(@"
				create table Info (
					Version int not null
				);

				create table Notes (
					NoteId integer primary key autoincrement,
					ExternalId text not null,
					RevisionToken text,
					ImportId text,
					CreatedDate text not null,
					ModifiedDate text,
					CreatedBy text,
					ModifiedBy text,
					IsDeleted bool not null default 0,
					IsTrashed bool not null default 0,
					IsSyncing bool not null default 0,
					Kind int not null,
					ContentRichText text,
					FoldedContent text,
					NoteIndicatorId int,
					NoteColorId int,
					NoteStyleId int,
					AnchorsJson text,
					AnchorDataTypeId int,
					AnchorLanguageId int,
					AnchorResourceIdId int,
					AnchorBibleBook int,
					AnchorWorkflowTemplateIdId int,
					AnchorWorkflowKeyId int,
					AnchorGuideSectionId int,
					AnchorInputIdId int,
					TagsJson text,
					NotebookExternalId text not null,
					Rank integer not null default 0,
					Indent int not null default 0,
					LabelsJson text,
					ClippingTitleRichText text,
					ClippingExcerptRichText text,
					Role int not null default 1
				);

				create index Notes_ExternalId_IsDeleted on Notes(ExternalId, IsDeleted);
				create index Notes_IsDeleted_IsTrashed_NotebookExternalId on Notes(IsDeleted, IsTrashed, NotebookExternalId);

				create table Notebooks (
					NotebookId integer primary key autoincrement,
					ExternalId text not null,
					RevisionToken text,
					CreatedDate text not null,
					ModifiedDate text,
					CreatedBy text,
					ModifiedBy text,
					IsDeleted bool not null default 0,
					IsTrashed bool not null default 0,
					IsSyncing bool not null default 0,
					Title text,
					ImportId text,
					Role int not null default 1
				);

				create index Notebooks_ExternalId_IsDeleted_IsTrashed on Notebooks(ExternalId, IsDeleted, IsTrashed);
				create index Notebooks_IsDeleted_IsTrashed on Notebooks(IsDeleted, IsTrashed);

				create table SyncItems (
					SyncItemId integer primary key autoincrement,
					NoteId integer,
					NotebookId integer,
					Kind int not null,
					SyncDocId text,
					LastUploadId text,
					IsDeleted bool not null default 0,
					RevisionNumber integer,
					Epoch int,
					LastEditorId int,
					SyncState int not null default 0,
					ModifiedUtc text,
					ExtraJson text
				);

				create unique index SyncItems_SyncDocId_Kind on SyncItems(SyncDocId, Kind);
				create index SyncItems_SyncState on SyncItems(SyncState);
				create index SyncItems_NoteId_Kind on SyncItems(NoteId, Kind);
				create index SyncItems_NotebookId_Kind on SyncItems(NotebookId, Kind);

				create table NoteTags (
					NoteId integer not null,
					TagId int not null
				);

				create index NoteTags_NoteId_TagId on NoteTags(NoteId, TagId);
				create index NoteTags_TagId_NoteId on NoteTags(TagId, NoteId);

				create table Tags (
					TagId integer primary key autoincrement,
					Text text not null,
					FoldedText text not null
				);

				create unique index Tags_Text on Tags(Text);

				create table NoteAnchorTextRanges (
					NoteAnchorTextRangeId integer primary key autoincrement,
					ResourceIdId int not null,
					ResourceVersionId integer not null,
					Offset int not null,
					PastEnd int not null,
					NoteId integer not null,
					AnchorIndex int not null,
					WordNumberCount int not null default -1,
					WordNumbers blob
				);

				create index NoteAnchorTextRanges_NoteId_ResourceIdId on NoteAnchorTextRanges(NoteId, ResourceIdId);
				create index NoteAnchorTextRanges_ResourceVersionId_Offset_PastEnd on NoteAnchorTextRanges(ResourceVersionId, Offset, PastEnd);

				create table NoteAnchorReferences (
					NoteAnchorReferenceId integer primary key autoincrement,
					DataTypeId int not null,
					StartSortKey blob not null,
					PastEndSortKey blob not null,
					NoteId integer not null,
					AnchorIndex int not null
				);

				create index NoteAnchorReferences_NoteId on NoteAnchorReferences(NoteId);
				create index NoteAnchorReferences_DataTypeId on NoteAnchorReferences(DataTypeId);

				create table NoteAnchorHeadwords (
					NoteAnchorHeadwordId integer primary key autoincrement,
					LanguageId int not null,
					FoldedHeadword text not null,
					NoteId integer not null,
					AnchorIndex int not null
				);

				create index NoteAnchorHeadwords_NoteId on NoteAnchorHeadwords(NoteId);
				create index NoteAnchorHeadwords_LanguageId on NoteAnchorHeadwords(LanguageId);

				create table NoteAnchorFacetReferences (
					NoteAnchorFacetReferenceId integer primary key autoincrement,
					NoteId integer not null,
					AnchorIndex int not null,
					DataTypeId int not null,
					BibleBook int,
					SortKey blob not null,
					Reference text not null
				);

				create index NoteAnchorFacetReferences_NoteId on NoteAnchorFacetReferences(NoteId);

				create table NoteIndicators (
					NoteIndicatorId integer primary key autoincrement,
					Name text not null
				);

				create unique index NoteIndicators_Name on NoteIndicators(Name);

				create table NoteColors (
					NoteColorId integer primary key autoincrement,
					Name text not null
				);

				create unique index NoteColors_Name on NoteColors(Name);

				create table NoteStyles (
					NoteStyleId integer primary key autoincrement,
					Name text not null
				);

				create unique index NoteStyles_Name on NoteStyles(Name);

				create table DataTypes (
					DataTypeId integer primary key autoincrement,
					Name text not null
				);

				create unique index DataTypes_Name on DataTypes(Name);

				create table Languages (
					LanguageId integer primary key autoincrement,
					Name text not null
				);

				create unique index Languages_Name on Languages(Name);

				create table ResourceIds (
					ResourceIdId integer primary key autoincrement,
					ResourceId text not null
				);

				create unique index ResourceIds_ResourceId on ResourceIds(ResourceId);

				create table ResourceVersions (
					ResourceVersionId integer primary key autoincrement,
					ResourceId text not null,
					Version text not null,
					IsCurrent bool not null default 0
				);

				create unique index ResourceVersions_ResourceId_Version on ResourceVersions(ResourceId, Version);

				create table WorkflowTemplateIds (
					WorkflowTemplateIdId integer primary key autoincrement,
					WorkflowTemplateId text not null
				);

				create unique index WorkflowTemplateIds_WorkflowTemplateId on WorkflowTemplateIds(WorkflowTemplateId);

				create table WorkflowKeys (
					WorkflowKeyId integer primary key autoincrement,
					WorkflowKey text not null
				);

				create unique index WorkflowKeys_WorkflowKey on WorkflowKeys(WorkflowKey);

				create table GuideSections (
					GuideSectionId integer primary key autoincrement,
					GuideSection text not null
				);

				create unique index GuideSections_GuideSection on GuideSections(GuideSection);

				create table InputIds (
					InputIdId integer primary key autoincrement,
					InputId text not null
				);

				create unique index InputIds_InputId on InputIds(InputId);

				create table NeedsAnchorUpdateNotes (
					NoteId integer primary key,
					RefCount int not null
				);

				create table SyncingNotes (
					NoteId integer not null
				);

				create table SyncingNotebooks (
					NotebookId integer not null
				);

				create table SyncProperties (
					SyncPropertyId integer primary key autoincrement,
					Key text not null,
					Value text not null
				);

				create unique index SyncProperties_Key on SyncProperties(Key);

				create table SyncUploads (
					SyncUploadId integer primary key autoincrement,
					UploadId text not null,
					UtcDateTime text not null
				);

				create table BibleDataTypeInfo (
					BibleDataTypeNames text not null
				);

				insert into BibleDataTypeInfo (BibleDataTypeNames) values ('');
				");

			// The version row is written in a separate statement once every table exists, with the
			// value bound as a parameter.
			connector.ExecuteNoCache("insert into Info (Version) values (@Version);", ("Version", DatabaseVersion));
		}
	}
}
