/*
 * Reads and writes the notebook-level sync item, which is a notebook row joined to an optional
 * SyncItems row of a given kind. It also stores notebook revision tokens and suggests tags from a
 * prefix. Finally, it keeps track of which version of each resource is current and which notes
 * have anchors on older versions. Each public method opens its own connector. Methods that change
 * a notebook also tell a local change tracker the notebook's external id and the columns they
 * wrote. DetectAnchorsNeedingUpdateAsync depends on the IsCurrent flags that
 * SetCurrentResourceVersionsAsync maintains.
 */
using System;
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
using Libronix.Globalization.Documents.Portable;
using Libronix.Utility;
using Libronix.Utility.Invariant;
using Libronix.Utility.Json;
using Libronix.Utility.Logging;
using Newtonsoft.Json;

namespace Torbevex.NotesApi.ClientData
{
	// This is a data-layer implementation of an Notes API client repository. It's suitable for running
	// a Notes API client without a web server (such as the local Notes client). Although there
	// are thread-safety locks in the repository implementation, other instances of this repository
	// class may be changing the underlying data as well.
	public sealed partial class SqliteNotesClientRepository :
		INotesClientRepository,
		IFacilitySyncClientRepository3<SyncItemDto>
	{
		/// <summary>
		/// The left outer join still returns a row when the notebook has no sync item of this kind;
		/// in that case the sync record comes back null. Only a missing notebook yields no row.
		/// </summary>
		public async Task<GetSyncItemResponse> GetNotebookSyncItemAsync(long notebookId, SyncItemKind kind, CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			{
				// The notebook heading is required, but the sync item may not exist.
				var (notebookRecord, syncItemRecord) = connector.QueryFirstOrDefault<(NotebookRecord, SyncItemRecord)>(@"
					select " + s_notebookColumnsSql + @", null, " + s_syncItemColumnsSql + @"
					from Notebooks nb
					left outer join SyncItems s on nb.NotebookId = s.NotebookId and s.Kind = @Kind
					where nb.NotebookId = @NotebookId;",
					("NotebookId", notebookId),
					("Kind", kind));
				// A missing notebook is reported through IsDocMissing rather than by throwing.
				if (notebookRecord == null)
					return new GetSyncItemResponse { IsDocMissing = true };

				// DocRole is filled even when Item is null, so callers learn the notebook's role
				// without a sync item.
				return new GetSyncItemResponse
				{
					Item = syncItemRecord == null ? null : await syncItemRecord.MapToSyncItemAsync(notebookRecord, m_userId, CreateNotesDataMapper(connector), cancellationToken).ConfigureAwait(false),
					DocRole = notebookRecord.Role,
				};
			}
		}

		/// <summary>
		/// Returns false only when the existing SyncItems row matched nothing on update. That
		/// return happens before CommitTransaction, so none of this call's writes are committed.
		/// </summary>
		public async Task<bool> TryUpdateNotebookSyncItemAsync(SyncItemDto item, CancellationToken cancellationToken)
		{
			var syncId = item.GetSyncId();
			var notebookId = syncId.GetDocId();
			var kind = syncId.Kind;
			using (var tracker = CreateLocalChangeTracker())
			using (var connector = OpenConnector())
			using (connector.BeginTransaction())
			{
				// The notebook heading is required, but the sync item may not exist.
				var (notebookRecord, syncItemRecord) = connector.QueryFirst<(NotebookRecord, SyncItemRecord)>(@"
					select " + s_notebookColumnsSql + @", null, " + s_syncItemColumnsSql + @"
					from Notebooks nb
					left outer join SyncItems s on nb.NotebookId = s.NotebookId and s.Kind = @Kind
					where nb.NotebookId = @NotebookId;",
					("NotebookId", notebookId),
					("Kind", kind));
				// This uses QueryFirst, unlike the read method's QueryFirstOrDefault, so the
				// notebook row is expected to exist here.
				tracker.NotebookId = notebookRecord.ExternalId;

				// A fresh record has no positive SyncItemId, so the insert branch below is taken
				// for it.
				if (syncItemRecord == null)
					syncItemRecord = new SyncItemRecord { NotebookId = notebookId, Kind = kind };

				// write sync properties to sync item; ignore failure if it's not a newer change
				syncItemRecord.IsDeleted = item.Sync.IsDeleted ?? false;
				syncItemRecord.ModifiedUtc = item.Sync.Modified;
				// Only items stamped with the current user are accepted. Clearing LastEditorId and
				// setting Modified marks the row as a local change.
				Verify.IsTrue(item.Sync.User == m_userIdAsString);
				syncItemRecord.LastEditorId = null;
				syncItemRecord.SyncState = SyncItemState.Modified;
				if (syncItemRecord.SyncItemId > 0)
				{
					var result = connector.Execute(@"
						update SyncItems set
							IsDeleted = @IsDeleted,
							ModifiedUtc = @ModifiedUtc,
							LastEditorId = @LastEditorId,
							SyncState = @SyncState
						where SyncItemId = @SyncItemId;",
						("IsDeleted", syncItemRecord.IsDeleted),
						("ModifiedUtc", syncItemRecord.ModifiedUtc),
						("LastEditorId", syncItemRecord.LastEditorId),
						("SyncState", syncItemRecord.SyncState),
						("SyncItemId", syncItemRecord.SyncItemId));
					// Zero means no row had this SyncItemId; any other count than one fails the
					// Verify.
					if (result == 0)
						return false;
					Verify.IsTrue(result == 1);
				}
				else
				{
					// Kind goes through SyncItemKindMapper here, while the queries above bind the
					// kind value directly.
					connector.Execute(@"
						insert into SyncItems (NotebookId, Kind, IsDeleted, SyncState, ModifiedUtc, LastEditorId)
						values (@NotebookId, @Kind, @IsDeleted, @SyncState, @ModifiedUtc, @LastEditorId);",
						("NotebookId", syncItemRecord.NotebookId),
						("Kind", SyncItemKindMapper.Map(syncItemRecord.Kind)),
						("IsDeleted", syncItemRecord.IsDeleted),
						("SyncState", syncItemRecord.SyncState),
						("ModifiedUtc", syncItemRecord.ModifiedUtc),
						("LastEditorId", syncItemRecord.LastEditorId));
				}

				// handle heading-specific properties
				Verify.IsNotNull(syncItemRecord.NotebookId);
				var notesDataMapper = CreateNotesDataMapper(connector);
				// Returns the names of the notebook columns it changed on the record; only some of
				// those names are written below.
				var columnNames = await NotesDataUtility.UpdateNotebookRecordAsync(notebookRecord, item, m_userIdAsString, notesDataMapper, Log, cancellationToken).ConfigureAwait(false);
				// A new token is generated on every call, so the update always has at least one
				// column to set, even if nothing else changed.
				notebookRecord.RevisionToken = NotesCoreUtility.CreateGuidString();

				// update notebook row
				tracker.AddColumnName("RevisionToken");
				var columnValues = new List<(string name, object value)>
				{
					("RevisionToken", notebookRecord.RevisionToken),
				};
				// For example, if columnNames holds only "Title", the SQL becomes "update
				// Notebooks set RevisionToken = @RevisionToken, Title = @Title where NotebookId =
				// @NotebookId". Names outside these five still reach the tracker but are not
				// written.
				if (columnNames.Contains("ModifiedDate"))
					columnValues.Add(("ModifiedDate", notebookRecord.ModifiedDate));
				if (columnNames.Contains("ModifiedBy"))
					columnValues.Add(("ModifiedBy", notebookRecord.ModifiedBy));
				if (columnNames.Contains("IsDeleted"))
					columnValues.Add(("IsDeleted", notebookRecord.IsDeleted));
				if (columnNames.Contains("IsTrashed"))
					columnValues.Add(("IsTrashed", notebookRecord.IsTrashed));
				if (columnNames.Contains("Title"))
					columnValues.Add(("Title", notebookRecord.Title));
				tracker.AddColumnNames(columnNames);
				// The SQL text varies with the chosen column set, which is presumably why the
				// uncached variant is used.
				connector.ExecuteNoCache(@"
					update Notebooks set " + columnValues.Select(x => $"{x.name} = @{x.name}").Join(", ") + @"
					where NotebookId = @NotebookId;",
					columnValues.Append(("NotebookId", notebookId)));

				connector.CommitTransaction();
			}
			return true;
		}

		/// <summary>
		/// No transaction is used and the affected row count is ignored. An unknown externalId
		/// updates nothing, but the tracker still records the column.
		/// </summary>
		public async Task SetNotebookRevisionAsync(string externalId, string revision, CancellationToken cancellationToken)
		{
			using (var tracker = CreateLocalChangeTracker())
			using (var connector = OpenConnector())
			{
				connector.Execute(@"
					update Notebooks
					set RevisionToken = @RevisionToken
					where ExternalId = @ExternalId;",
					("RevisionToken", revision),
					("ExternalId", externalId));
				tracker.NotebookId = externalId;
				tracker.AddColumnName("RevisionToken");
			}
		}

		/// <summary>
		/// Changing a notebook's connection role is not supported by this repository.
		/// </summary>
		public Task SetNotebookConnectionAsync(string externalId, RoleId roleId, CancellationToken cancellationToken)
		{
			throw new NotSupportedException();
		}

		public async Task<IReadOnlyList<string>> AutocompletePlainTagsAsync(string foldedText, int limit, CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			{
				// Case-sensitive LIKE makes the pattern compare exactly against FoldedText. The
				// trailing % makes it a prefix match, so "bi" becomes "bi%" after escaping.
				// Results are ranked by how many non-deleted note links each tag has, with ties
				// broken alphabetically.
				return connector.QueryNoCache<string>(@"
					pragma case_sensitive_like=on;
					select Text
					from Notes note
					inner join NoteTags nt on note.NoteId = nt.NoteId
					inner join Tags tag on nt.TagId = tag.TagId
					where note.IsDeleted = 0 and tag.FoldedText like @Pattern" + GetSqlLikeEscapeSql(foldedText) + @"
					group by tag.Text
					order by count(*) desc, Text
					limit @Limit;",
					("Limit", limit),
					("Pattern", EscapeSqlLike(foldedText) + "%"));
			}
		}

		public async Task<IReadOnlyList<string>> GetResourceIdsAsync(CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			{
				// ResourceVersions holds one row per version, so distinct yields each resource
				// once.
				return connector.Query<string>(
					"select distinct ResourceId from ResourceVersions;");
			}
		}

		public async Task<int> SetCurrentResourceVersionsAsync(IReadOnlyList<(string resourceId, string version)> resourceTuples, CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
				return DoSetCurrentResourceVersions(connector, resourceTuples, cancellationToken);
		}

		/// <summary>
		/// Counts the tuples that changed which version is current. Example: resource R has A
		/// current and B not. Passing (R, B) makes B current and clears A, counting 1. Passing (R,
		/// C) first inserts C, then does the same. Passing (R, A) is skipped. A repeated tuple is
		/// counted once, because its second pass sees IsCurrent true.
		/// </summary>
		private int DoSetCurrentResourceVersions(Torbevex.Data.DbConnector connector, IReadOnlyList<(string resourceId, string version)> resourceTuples, CancellationToken cancellationToken)
		{
			// write resource values to table
			var changeCount = 0;
			using (connector.BeginTransaction())
			{
				foreach (var (resourceId, version) in resourceTuples)
				{
					cancellationToken.ThrowIfCancellationRequested();

					// see if the resource version already exists
					var existingIsCurrent = connector.QueryFirstOrDefault<bool?>(@"select IsCurrent from ResourceVersions where ResourceId = @ResourceId and Version = @Version;",
						("ResourceId", resourceId), ("Version", version));

					// update the resource version if it doesn't exist or isn't current
					if (existingIsCurrent != true)
					{
						if (existingIsCurrent == null)
						{
							connector.Execute(@"insert into ResourceVersions (ResourceId, Version) values (@ResourceId, @Version);",
								("ResourceId", resourceId), ("Version", version));
						}
						// Setting each row's flag to whether it is the given version leaves one
						// current version per resource. The extra condition limits the write to
						// rows whose flag actually differs.
						connector.Execute(@"
							update ResourceVersions set IsCurrent = (Version = @Version)
							where ResourceId = @ResourceId AND IsCurrent != (Version = @Version);",
							("ResourceId", resourceId), ("Version", version));
						changeCount++;
					}
				}
				connector.CommitTransaction();
			}
			return changeCount;
		}

		public async Task<IReadOnlyDictionary<string, long>> GetNoteRecordIdsAsync(IReadOnlyList<string> noteIds, CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			{
				// Ids are escaped and inlined as literals. Ids with no matching note are simply
				// absent from the dictionary.
				return connector.EnumerateNoCache<(string externalId, long noteId)>(
					"select ExternalId, NoteId from Notes where ExternalId in ("
						+ noteIds.Select(EscapeSqlString).Join(", ") +
					");")
					.ToDictionary(x => x.externalId, x => x.noteId);
			}
		}

		public async Task<int> DetectAnchorsNeedingUpdateAsync(IReadOnlyList<long> noteIds, CancellationToken cancellationToken)
		{
			// Null means every note is checked, while an empty list returns 0 without touching the
			// database.
			if (noteIds != null && noteIds.Count == 0)
				return 0;

			using (var connector = OpenConnector())
			{
				// Selects notes with a text range on a non-current version of a resource that has
				// some current version. Notes already listed in NeedsAnchorUpdateNotes are
				// skipped.
				var updateNoteIds = connector.QueryNoCache<long>(@"
					select distinct tr.NoteId from NoteAnchorTextRanges tr
					inner join ResourceVersions rv on tr.ResourceVersionId = rv.ResourceVersionId
					inner join ResourceVersions rvc on rvc.ResourceId = rv.ResourceId
					left outer join NeedsAnchorUpdateNotes u on tr.NoteId = u.NoteId
					where " + (noteIds == null ? "" : $"tr.NoteId in ({noteIds.Select(x => x.ToInvariantString()).Join(", ")}) and ") +
					"u.NoteId is null and not rv.IsCurrent and rvc.IsCurrent;");
				using (connector.BeginTransaction())
				{
					foreach (var updateNoteId in updateNoteIds)
					{
						cancellationToken.ThrowIfCancellationRequested();

						// The insert adds the note with RefCount 0 if it is absent, and the update
						// then raises it by one. A newly flagged note therefore ends at 1.
						connector.Execute(@"
							insert or ignore into NeedsAnchorUpdateNotes (NoteId, RefCount) values (@NoteId, 0);
							update NeedsAnchorUpdateNotes set RefCount = RefCount + 1 where NoteId = @NoteId;
							", ("NoteId", updateNoteId));
					}
					connector.CommitTransaction();
				}

				// This is the number of notes flagged by this call, all of which were found before
				// the transaction began.
				return updateNoteIds.Count;
			}
		}
	}
}
