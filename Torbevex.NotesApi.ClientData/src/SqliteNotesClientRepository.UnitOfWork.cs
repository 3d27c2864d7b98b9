/*
 * Implements the SQLite unit of work for the notes client repository, plus small helpers that
 * build SQL text and parameters. CreateAsync opens a connector, begins a transaction on it and
 * creates a local change tracker. Every read and write in the unit of work then goes through that
 * one connector, so all of them share the transaction. Reads load note records in batches and can
 * add text-range anchor lookups. Sync-item writes update or insert SyncItems rows and record the
 * changed note columns on a change tracker whose callback forwards to the repository's ItemChanged
 * event.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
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
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository
	{
		public static int DatabaseVersion { get { return 33; } }

		/// <summary>
		/// Pairs each value with a name made from its position, e.g. name "id" with values [5, 9]
		/// gives ("id_0", 5) and ("id_1", 9). CreateIndexedParameterNames makes the matching names,
		/// so both calls must use the same name and count.
		/// </summary>
		private static IEnumerable<(string Name, object Value)> CreateIndexedSqlParameterValues<T>(string name, IEnumerable<T> values) =>
			values.Select((value, i) => ($"{name}_{i}", (object) value));

		private static IEnumerable<string> CreateIndexedParameterNames(string name, int count) => Enumerable.Range(0, count).Select(i => $"{name}_{i}");

		/// <summary>
		/// Returns the escape clause only when the raw value contains a backslash, percent or
		/// underscore, e.g. "50%" gets " escape '\'" while "abc" gets "". Pass it the unescaped
		/// value, because EscapeSqlLike adds backslashes of its own.
		/// </summary>
		private static string GetSqlLikeEscapeSql(string value) => value.IndexOfAny(s_sqliteLikeWildcards) == -1 ? "" : @" escape '\'";
		/// <summary>
		/// Backslashes are doubled first so the backslashes added for % and _ are not doubled
		/// again; "a_b%" becomes "a\_b\%".
		/// </summary>
		private static string EscapeSqlLike(string value) => value.Replace(@"\", @"\\").Replace("%", @"\%").Replace("_", @"\_");
		/// <summary>
		/// Builds a SQL string literal by doubling embedded single quotes, e.g. O'Neil becomes
		/// 'O''Neil'. It is used where values are written into the SQL text instead of being bound
		/// as parameters.
		/// </summary>
		private static string EscapeSqlString(string value) => "'" + value.Replace("'", "''") + "'";

		/// <summary>
		/// The local and sync trackers differ only in the ChangeTracker factory used. Both pass
		/// each change to ItemChanged, and only when a handler is attached.
		/// </summary>
		private ChangeTracker CreateLocalChangeTracker()
		{
			return ChangeTracker.CreateLocal(x => ItemChanged?.Invoke(this, x));
		}

		private ChangeTracker CreateSyncChangeTracker()
		{
			return ChangeTracker.CreateSync(x => ItemChanged?.Invoke(this, x));
		}

		/// <summary>
		/// Wraps the SQLite mapper in a cached mapper that shares the repository's m_cache, so
		/// mappers created for separate calls use the same cache.
		/// </summary>
		private INotesDataMapper CreateNotesDataMapper(DbConnector connector) => new CachedNotesDataMapper(new SqliteNotesDataMapper(connector), m_cache);

		/// <summary>
		/// Adds the text-range anchors of the given notes to the dictionary, grouped by note id. A
		/// null dictionary means the caller asked for no lookups, and an empty id list skips the
		/// query.
		/// </summary>
		private static void GetTextRangeLookupsForNotes(DbConnector connector, ICollection<long> noteIds,
			Dictionary<long, List<(int AnchorIndex, NoteAnchorTextRangeLookupDto Lookup)>> textRangeLookupsByNoteId, NoteAnchorSettings anchorSettings)
		{
			if (textRangeLookupsByNoteId is null || noteIds.Count == 0)
				return;

			// Note ids are written into the SQL as invariant-culture numbers. The inner join drops
			// ranges whose ResourceVersions row is missing. The left join keeps ranges that have
			// no facet reference, with Reference then null. Ranges with a negative Offset are left
			// out.
			foreach (var (noteId, anchorIndex, offset, pastEnd, reference, versionString) in connector.EnumerateNoCache<(long, int, int, int, string, string)>($@"
					select tr.NoteId, tr.AnchorIndex, tr.Offset, tr.PastEnd, fr.Reference, rv.Version
					from NoteAnchorTextRanges tr
					inner join ResourceVersions rv on tr.ResourceVersionId = rv.ResourceVersionId
					left outer join NoteAnchorFacetReferences fr on tr.NoteId = fr.NoteId and tr.AnchorIndex = fr.AnchorIndex
					where tr.NoteId in ({noteIds.Select(x => x.ToInvariantString()).Join(", ")}) and tr.Offset >= 0;"))
			{
				// Each lookup fills only the fields the settings ask for and leaves the rest null.
				// For example, Offset 10 and PastEnd 25 give Length 15 when TextRangeTargetFields
				// is set.
				textRangeLookupsByNoteId.GetOrAddValue(noteId).Add((anchorIndex, new NoteAnchorTextRangeLookupDto
				{
					Version = anchorSettings.TextRangeTargetFields ? versionString : null,
					Offset = !anchorSettings.TextRangeTargetFields ? default(int?) : offset,
					Length = !anchorSettings.TextRangeTargetFields ? default(int?) : pastEnd - offset,
					Reference = anchorSettings.TextRangeReferenceField ? reference : null,
				}));
			}
		}

		/// <summary>
		/// These column lists are built once from the record types' properties and prefixed with
		/// the table aliases n, nb and s that the queries below use.
		/// </summary>
		private static readonly string s_noteColumnsSql = DtoInfo.GetInfo<NoteRecord>().Properties.Select(x => "n." + x.Name).Join(", ");
		private static readonly string s_notebookColumnsSql = DtoInfo.GetInfo<NotebookRecord>().Properties.Select(x => "nb." + x.Name).Join(", ");
		private static readonly string s_syncItemColumnsSql = DtoInfo.GetInfo<SyncItemRecord>().Properties.Select(x => "s." + x.Name).Join(", ");

		private Logger Log { get; }

		/// <summary>
		/// Exactly the characters that EscapeSqlLike escapes, so GetSqlLikeEscapeSql adds the
		/// escape clause whenever escaping changed the value.
		/// </summary>
		static readonly char[] s_sqliteLikeWildcards = new[] { '\\', '%', '_' };

		private sealed class NoteAnchorData
		{
			public long NoteId { get; set; }

			public int RefCount { get; set; }

			public List<NoteAnchorTextRangeRecord> TextRangeRecords { get; set; }

			public List<NoteAnchorReferenceRecord> ReferenceRecords { get; set; }

			public List<NoteAnchorHeadwordRecord> HeadwordRecords { get; set; }

			public List<NoteAnchorFacetReferenceRecord> FacetReferenceRecords { get; set; }

			public int? AnchorResourceIdId { get; set; }

			public int? AnchorDataTypeId { get; set; }

			public int? AnchorBibleBook { get; set; }

			public int? AnchorLanguageId { get; set; }

			public int? AnchorWorkflowTemplateIdId { get; set; }

			public int? AnchorWorkflowKeyId { get; set; }

			public int? AnchorGuideSectionId { get; set; }

			public int? AnchorInputIdId { get; set; }
		}

		private sealed partial class SqliteUnitOfWork : INotesCommonUnitOfWork, IDisposable
		{
			private readonly SqliteNotesClientRepository m_repository;
			/// <summary>
			/// Every statement in this unit of work runs on this single connector, which keeps it
			/// inside m_transaction.
			/// </summary>
			private readonly DbConnector m_connector;
			private readonly IDisposable m_transaction;
			private readonly List<ChangeTracker> m_trackers;

			/// <summary>
			/// Returns one response per requested id, in the order given. Ids with no visible note
			/// get IsNoteMissing. An id requested twice gets two responses built from the same
			/// record.
			/// </summary>
			public async Task<IReadOnlyList<GetNoteResponse>> GetNotesAsync(IReadOnlyList<string> externalIds, ICollection<NoteField> fields,
				NoteAnchorSettings anchorSettings, bool includeHidden, CancellationToken cancellationToken)
			{
				if (externalIds.Count == 0)
					throw new ArgumentException("Must specify at least one ID.", nameof(externalIds));

				// API might request the same field multiple times (e.g. Tags and Labels), so only request each distinct field once
				var noteRecordColumnSet = new HashSet<string>(new[] { nameof(NoteRecord.NoteId), nameof(NoteRecord.ExternalId) });
				// The note id and external id are always selected, because the responses and
				// lookups below key on them.
				NotesDataUtility.AddNoteRecordColumnsForFields(noteRecordColumnSet, fields);
				string noteColumnsSqlForQuery = noteRecordColumnSet.Select(x => "n." + x).Join(", ");

				// Null when the fields and settings need no text-range lookups. In that case no
				// note ids are collected and no lookup query runs.
				Dictionary<long, List<(int AnchorIndex, NoteAnchorTextRangeLookupDto Lookup)>> textRangeLookupsByNoteId =
					NotesCoreUtility.ShouldGetTextRangeLookupsForNotes(fields, anchorSettings) ? new Dictionary<long, List<(int AnchorIndex, NoteAnchorTextRangeLookupDto Lookup)>>() : null;

				var records = new Dictionary<string, NoteRecord>();
				// Ids are sent in batches of c_maxCachedWordNumberCount to limit the size of each
				// inlined "in" list.
				foreach (var batch in externalIds.EnumerateBatches(c_maxCachedWordNumberCount))
				{
					cancellationToken.ThrowIfCancellationRequested();
					var noteIds = textRangeLookupsByNoteId is null ? null : new List<long>();
					// Unless includeHidden is set, deleted notes are left out. A note is kept only
					// if it is trashed, or if its notebook id is empty or names a notebook that is
					// neither deleted nor trashed. The "select ''" arm covers notes with no
					// notebook.
					foreach (var record in m_connector.EnumerateNoCache<NoteRecord>($@"
						select {noteColumnsSqlForQuery}
						from Notes n
						where ExternalId in ({batch.Select(EscapeSqlString).Join(", ")})" +
						(includeHidden ? "" : @" and IsDeleted = 0 and (IsTrashed = 1 or NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0))") + ";"))
					{
						records[record.ExternalId] = record;
						noteIds?.Add(record.NoteId);
					}

					// False both when lookups are off (noteIds is null) and when the batch matched
					// no notes.
					if (noteIds?.Count > 0)
						GetTextRangeLookupsForNotes(m_connector, noteIds, textRangeLookupsByNoteId, anchorSettings);
				}

				var responses = new List<GetNoteResponse>();
				foreach (var id in externalIds)
				{
					var noteRecord = records.GetValueOrDefault(id);
					if (noteRecord is null)
					{
						responses.Add(new GetNoteResponse { IsNoteMissing = true });
					}
					else
					{
						// When fields is null, Note stays null but NoteId is still reported.
						var noteDto = fields is object ? await noteRecord.GetNoteFromRecordAsync(m_repository.m_userId,
							fields, m_repository.CreateNotesDataMapper(m_connector), cancellationToken).ConfigureAwait(false) : null;
						NotesCoreUtility.ApplyTextRangeLookupsForNotes(textRangeLookupsByNoteId, noteRecord.NoteId, noteDto);
						responses.Add(new GetNoteResponse { NoteId = noteRecord.NoteId, Note = noteDto });
					}
				}

				return responses;
			}

			public async Task<GetSyncItemResponse> GetNoteSyncItemAsync(long noteId, SyncItemKind kind, CancellationToken cancellationToken)
			{
				// The left join keeps the note row even when it has no sync item of the requested
				// kind.
				var (noteRecord, syncItemRecord) = m_connector.QueryFirstOrDefault<(NoteRecord, SyncItemRecord)>($@"
					select {s_noteColumnsSql}, null, {s_syncItemColumnsSql}
					from Notes n
					left outer join SyncItems s on n.NoteId = s.NoteId and s.Kind = @Kind
					where n.NoteId = @NoteId;",
					("NoteId", noteId), ("Kind", kind));
				// A missing note gives IsDocMissing. A note without a sync item of this kind gives
				// a null Item but still reports DocRole.
				if (noteRecord is null)
					return new GetSyncItemResponse { IsDocMissing = true };

				return new GetSyncItemResponse
				{
					Item = syncItemRecord is null ? null : await syncItemRecord.MapToSyncItemAsync(noteRecord, m_repository.m_userId, m_repository.CreateNotesDataMapper(m_connector), cancellationToken).ConfigureAwait(false),
					DocRole = noteRecord.Role,
				};
			}

			/// <summary>
			/// Inserts the note marked deleted, with an empty notebook id and the owner role.
			/// CreatedBy and ModifiedBy are stored as null when the creator is the current user. It
			/// then inserts a Modified heading sync item, which is also marked deleted.
			/// </summary>
			public async Task<SyncItemDto> CreateNoteSyncItemAsync(NoteHeadingDto heading, CancellationToken cancellationToken)
			{
				var userIdAsString = m_repository.m_userIdAsString;
				m_connector.Execute($@"
					insert into Notes (ExternalId, RevisionToken, ImportId, CreatedDate, CreatedBy, ModifiedDate, ModifiedBy, IsTrashed, IsDeleted, Kind, NotebookExternalId, Role)
					values (@ExternalId, @RevisionToken, @ImportId, @CreatedDate, @CreatedBy, @ModifiedDate, @ModifiedBy, @IsTrashed, @IsDeleted, @Kind, @NotebookExternalId, @Role);",
					("ExternalId", heading.ExternalId),("RevisionToken", NotesCoreUtility.CreateGuidString()), ("ImportId", heading.ImportId),
					("CreatedDate", heading.Created), ("CreatedBy", heading.CreatedBy == userIdAsString ? null : heading.CreatedBy),
					("ModifiedDate", heading.Created), ("ModifiedBy", heading.CreatedBy == userIdAsString ? null : heading.CreatedBy),
					("IsTrashed", false), ("IsDeleted", true), ("Kind", NoteKindIdMapper.Map(heading.NoteKind.GetValueOrDefault().MapNoteKind())),
					("NotebookExternalId", ""), ("Role", RoleId.Owner));
				var ct = GetLocalChangeTrackerForNote(heading.ExternalId);
				ct.AddColumnNames("ExternalId", "RevisionToken", "CreatedDate", "CreatedBy", "ModifiedDate", "ModifiedBy", "Kind");
				// last_insert_rowid refers to the Notes insert only because this query runs
				// directly after it on the same connector.
				var noteRecord = m_connector.QueryFirst<NoteRecord>($@"
					select {s_noteColumnsSql}
					from Notes n
					where NoteId = last_insert_rowid();");

				m_connector.Execute($@"
					insert into SyncItems (Kind, NoteId, ModifiedUtc, SyncState, IsDeleted)
					values (@Kind, @NoteId, @ModifiedUtc, @SyncState, @IsDeleted);",
					("Kind", SyncItemKindMapper.Map(SyncItemKind.NoteHeading)),  ("NoteId", noteRecord.NoteId), ("ModifiedUtc", heading.Created),
					("SyncState", SyncItemState.Modified), ("IsDeleted", true));
				// last_insert_rowid now refers to the SyncItems row just inserted.
				var syncItemRecord = m_connector.QueryFirstOrDefault<SyncItemRecord>($@"
					select {s_syncItemColumnsSql}
					from SyncItems s
					where SyncItemId = last_insert_rowid();");
				return await syncItemRecord.MapToSyncItemAsync(noteRecord, m_repository.m_userId, m_repository.CreateNotesDataMapper(m_connector), cancellationToken).ConfigureAwait(false);
			}

			/// <summary>
			/// Returns false only when the update of an existing sync row changes no rows.
			/// Otherwise it writes the sync row and then applies the item to the note.
			/// </summary>
			public async Task<bool> TryUpdateNoteSyncItemAsync(SyncItemDto item, CancellationToken cancellationToken)
			{
				var syncId = item.GetSyncId();
				long docId = syncId.GetDocId();
				var kind = syncId.Kind;
				var (noteRecord, syncItemRecord) = m_connector.QueryFirst<(NoteRecord, SyncItemRecord)>($@"
					select {s_noteColumnsSql}, null, {s_syncItemColumnsSql}
					from Notes n
					left outer join SyncItems s on n.NoteId = s.NoteId and s.Kind = @Kind
					where n.NoteId = @NoteId;",
					("NoteId", docId), ("Kind", kind));
				var ct = GetLocalChangeTrackerForNote(noteRecord.ExternalId);

				// When no sync item of this kind exists yet, a new record is built. It copies the
				// SyncDocId of the note's heading item.
				if (syncItemRecord is null)
				{
					// if we receive a non-heading on a new record, it is not a sync related error, it is a protocol error
					if (kind == SyncItemKind.NoteHeading)
						throw new InvalidOperationException($"Missing note heading for '{item.Id}'.");

					var syncDocId = m_connector.QueryFirstOrDefault<string>($@"
						select SyncDocId
						from SyncItems
						where NoteId = @NoteId and Kind = @Kind;",
						("NoteId", docId), ("Kind", SyncItemKindMapper.Map(SyncItemKind.NoteHeading)));
					syncItemRecord = new SyncItemRecord
					{
						Kind = kind,
						NoteId = docId,
						SyncDocId = syncDocId,
					};
				}

				syncItemRecord.IsDeleted = item.Sync.IsDeleted.GetValueOrDefault();
				syncItemRecord.ModifiedUtc = item.Sync.Modified;
				// The sync user must be the current user. As with CreatedBy above, the current
				// user is stored as a null LastEditorId.
				Verify.IsTrue(item.Sync.User == m_repository.m_userIdAsString);
				syncItemRecord.LastEditorId = null;
				syncItemRecord.SyncState = SyncItemState.Modified;

				// A positive SyncItemId means the row came from the database and can be updated. A
				// record built above has no id and is inserted.
				if (syncItemRecord.SyncItemId > 0)
				{
					var updateCount = m_connector.Execute($@"
						update SyncItems set
							IsDeleted = @IsDeleted,
							ModifiedUtc = @ModifiedUtc,
							LastEditorId = @LastEditorId,
							SyncState = @SyncState
						where SyncItemId = @SyncItemId;",
						("IsDeleted", syncItemRecord.IsDeleted), ("ModifiedUtc", syncItemRecord.ModifiedUtc),
						("LastEditorId", syncItemRecord.LastEditorId), ("SyncState", syncItemRecord.SyncState), ("SyncItemId", syncItemRecord.SyncItemId));
					if (updateCount == 0)
						return false;

					// Updating by the SyncItemId key must match exactly one row.
					Verify.IsTrue(updateCount == 1);
				}
				else
				{
					m_connector.Execute($@"
						insert into SyncItems (NoteId, Kind, IsDeleted, SyncDocId, SyncState, ModifiedUtc, LastEditorId)
						values (@NoteId, @Kind, @IsDeleted, @SyncDocId, @SyncState, @ModifiedUtc, @LastEditorId);",
						("NoteId", syncItemRecord.NoteId), ("Kind", SyncItemKindMapper.Map(syncItemRecord.Kind)), ("IsDeleted", syncItemRecord.IsDeleted),
						("SyncDocId", syncItemRecord.SyncDocId), ("SyncState", syncItemRecord.SyncState),
						("ModifiedUtc", syncItemRecord.ModifiedUtc), ("LastEditorId", syncItemRecord.LastEditorId));
				}

				// The note update runs only after the sync row has been written, so it is skipped
				// when false is returned above.
				await m_repository.UpdateNoteAsync(m_connector, noteRecord, kind, item, ct, false, cancellationToken).ConfigureAwait(false);
				return true;
			}

			/// <summary>
			/// Sets the revision token and records the column on the note's tracker. If no note has
			/// the external id, the update changes no rows but the column is still recorded.
			/// </summary>
			public async Task SetNoteRevisionAsync(string externalId, string revision, CancellationToken cancellationToken)
			{
				m_connector.Execute($@"
					update Notes
					set RevisionToken = @RevisionToken
					where ExternalId = @ExternalId;",
					("RevisionToken", revision), ("ExternalId", externalId));

				GetLocalChangeTrackerForNote(externalId).AddColumnName(nameof(NoteRecord.RevisionToken));
			}

			/// <summary>
			/// The local tracker is created first, then the connector is opened and the transaction
			/// begun on it. All three are handed to the new unit of work.
			/// </summary>
			public static async Task<INotesCommonUnitOfWork> CreateAsync(SqliteNotesClientRepository repository, CancellationToken cancellationToken)
			{
				ChangeTracker tracker = repository.CreateLocalChangeTracker();
				var connector = repository.OpenConnector();
				var transaction = connector.BeginTransaction();
				return new SqliteUnitOfWork(repository, connector, transaction, tracker);
			}
		}
	}
}
