/*
 * Keeps the local SQLite sync table in step with a notes sync service: it finds local notes and
 * notebooks that still lack a sync document id, stores the ids and revisions the service assigns,
 * and hands out items to upload or download by their state. The usual order is
 * GetNeededSyncItemsAsync, then UpdateNeededSyncItemsAsync with that same dictionary, then
 * GatherItemsToSubmitAsync, which moves rows into the submitting state. The dictionary keys link
 * the first two calls: a note or notebook prefix plus the local row id. Each method opens its own
 * connector, and those that write use one transaction, so a failure leaves earlier rows untouched.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.Data;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Libronix.Utility;
using Libronix.Utility.Invariant;
using Libronix.Utility.Logging;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// Contains notes and notebooks for a client.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository
	{
		public async Task<INotesCommonUnitOfWork> StartUnitOfWorkAsync(CancellationToken cancellationToken)
		{
			// The unit of work is built by SqliteUnitOfWork from this repository; nothing else
			// happens here.
			return await SqliteUnitOfWork.CreateAsync(this, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Unique? If exists with trailing integer "(ddd)", increase number until unique.
		/// </summary>
		public async Task<string> GetUniqueNotebookTitleAsync(long? notebookId, string notebookTitle, NotesApiLocale locale, CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			{
				// The first try is the requested title unchanged; it is only altered after a live
				// match is found.
				var uniqueTitle = notebookTitle;
				// Starts at 1 so the first altered title asks the locale for number 2; if "Work"
				// and the result for 2 are both taken, the loop next asks for 3.
				int uniqueNumber = 1;

				while (true)
				{
					// The loop has no upper bound, so cancellation is the only way out while
					// titles keep clashing.
					cancellationToken.ThrowIfCancellationRequested();

					// get a notebook with the same title
					var existingId = connector.QueryFirstOrDefault<long?>(@"
						select NotebookId
						from Notebooks
						where IsDeleted = 0 AND IsTrashed = 0 AND Title = @UniqueTitle " + (notebookId == null ? "" : " AND NotebookId != @NotebookId") + ";",
						("UniqueTitle", uniqueTitle),
						("NotebookId", notebookId));

					// Only notebooks that are neither deleted nor trashed count as clashes, and
					// when notebookId is given that notebook is left out, so it never clashes with
					// its own title.
					if (existingId == null)
						break;

					uniqueNumber++;
					// Each attempt is built from the original title, not the last attempt, so
					// numbers do not pile up.
					uniqueTitle = locale.AttemptUniqueTitle(notebookTitle, uniqueNumber);
				}

				return uniqueTitle;
			}
		}

		/// <summary>
		/// Used by server only.
		/// </summary>
		public async Task<SyncItemDto> CreateNotebookSyncItemAsync(NotebookHeadingDto heading, CancellationToken cancellationToken)
		{
			// The notebook row, its tracked changes and its heading sync item are written in one
			// transaction, so a failure before the commit leaves none of them.
			using (var tracker = CreateLocalChangeTracker())
			using (var connector = OpenConnector())
			using (connector.BeginTransaction())
			{
				// insert a new notebook
				connector.Execute(@"
					insert into Notebooks (ExternalId, RevisionToken, CreatedDate, CreatedBy, ModifiedDate, ModifiedBy, IsDeleted, IsTrashed, Title, ImportId, Role)
					values (@ExternalId, @RevisionToken, @CreatedDate, @CreatedBy, @ModifiedDate, @ModifiedBy, @IsDeleted, @IsTrashed, @Title, @ImportId, @Role);",
					("ExternalId", heading.ExternalId),
					("RevisionToken", NotesCoreUtility.CreateGuidString()),
					("CreatedDate", heading.Created),
					("CreatedBy", heading.CreatedBy == m_userIdAsString ? null : heading.CreatedBy),
					("ModifiedDate", heading.Created),
					("ModifiedBy", heading.CreatedBy == m_userIdAsString ? null : heading.CreatedBy),
					("IsTrashed", false),
					("IsDeleted", true),
					("Title", heading.Title),
					("ImportId", heading.ImportId),
					("Role", RoleId.Owner));
				// The tracker is keyed by the external id and told which columns this insert set.
				tracker.NotebookId = heading.ExternalId;
				tracker.AddColumnNames("ExternalId", "RevisionToken", "CreatedDate", "CreatedBy", "ModifiedDate", "ModifiedBy");

				// Reads the row back through last_insert_rowid, which must run right after the
				// insert; the next insert into SyncItems would change it.
				var notebookRecord = connector.QueryFirst<NotebookRecord>($@"
					select {s_notebookColumnsSql}
					from Notebooks nb
					where NotebookId = last_insert_rowid();");

				// create a 'notebook' sync item for downloading it in 'preload' mode
				connector.Execute(@"
					insert into SyncItems (Kind, NotebookId, ModifiedUtc, SyncState, IsDeleted)
					values (@Kind, @NotebookId, @ModifiedUtc, @SyncState, @IsDeleted);",
					("Kind", SyncItemKindMapper.Map(SyncItemKind.NotebookHeading)),
					("NotebookId", notebookRecord.NotebookId),
					("ModifiedUtc", heading.Created),
					("SyncState", SyncItemState.Modified),
					("IsDeleted", true)
				);

				// Reads back the new sync item the same way; the notebook id above was already
				// read before this insert replaced the last row id.
				var syncItemRecord = connector.QueryFirstOrDefault<SyncItemRecord>($@"
					select {s_syncItemColumnsSql}
					from SyncItems s
					where SyncItemId = last_insert_rowid();");

				// Mapped before the commit so the mapper reads through the same connector and
				// transaction.
				var syncItem = await NotesDataUtility.MapToSyncItemAsync(syncItemRecord, notebookRecord, m_userId, CreateNotesDataMapper(connector), cancellationToken).ConfigureAwait(false);

				connector.CommitTransaction();
				return syncItem;
			}
		}

		/// <summary>
		/// Only checks that the string parses; nothing is looked up in the database.
		/// </summary>
		public bool IsValidSyncId(string syncId)
		{
			return SyncId.TryParse(syncId).HasValue;
		}

		public string GetParentItemId(string childItemId)
		{
			var childSyncId = SyncId.Parse(childItemId);
			// Heading items are the top of their document, so they have no parent.
			if (childSyncId.Kind == SyncItemKind.NotebookHeading || childSyncId.Kind == SyncItemKind.NoteHeading)
				return null;

			SyncId parentSyncId;
			// Any other kind points to the heading of its own document: a note item gets
			// NoteHeading, a notebook item gets NotebookHeading, by replacing only the kind.
			switch (childSyncId.DocKind)
			{
				case SyncDocKind.Notebook:
					parentSyncId = childSyncId.WithKind(SyncItemKind.NotebookHeading);
					break;

				case SyncDocKind.Note:
					parentSyncId = childSyncId.WithKind(SyncItemKind.NoteHeading);
					break;

				default:
					// A document kind that is neither note nor notebook has no known heading, so
					// it throws instead of returning null.
					throw new InvalidOperationException($"Unexpected document kind: {childSyncId.DocKind}");
			}

			return parentSyncId.ToString();
		}

		/// <remarks>This should only be called by the one master repository.</remarks>
		public async Task<IReadOnlyDictionary<string, SyncItemDto>> GetNeededSyncItemsAsync(CancellationToken cancellationToken)
		{
			// Keys are a prefix plus the local row id, so notes and notebooks cannot collide;
			// UpdateNeededSyncItemsAsync relies on this form.
			var syncItems = new Dictionary<string, SyncItemDto>();

			using (var connector = OpenConnector())
			{
				// notes
				var notesDataMapper = CreateNotesDataMapper(connector);
				// Only heading items with no sync document id and not deleted are picked, that is,
				// items the service has not yet assigned an id.
				var noteRecordItems = connector.Query<(NoteRecord, SyncItemRecord)>($@"
					select {s_noteColumnsSql}, null, {s_syncItemColumnsSql}
					from Notes n
					inner join SyncItems s on n.NoteId = s.NoteId
					where s.Kind = @Kind and s.SyncDocId is null and s.IsDeleted = 0;",
					("Kind", SyncItemKindMapper.Map(SyncItemKind.NoteHeading)));

				foreach (var item in noteRecordItems)
				{
					var noteRecord = item.Item1;
					var syncRecord = item.Item2;
					// Dictionary.Add throws on a duplicate key, so two qualifying heading rows for
					// one note would fail the whole call.
					syncItems.Add(c_noteSyncIdPrefix + noteRecord.NoteId.ToString(CultureInfo.InvariantCulture), NotesDataUtility.CreateNoteSyncItem(syncRecord, noteRecord, m_userId, SyncItemPurpose.CreateNew, notesDataMapper));
				}
				// Cancellation is checked only between the note and notebook passes.
				cancellationToken.ThrowIfCancellationRequested();

				// notebooks
				var notebookRecordItems = connector.Query<(NotebookRecord, SyncItemRecord)>($@"
					select {s_notebookColumnsSql}, null, {s_syncItemColumnsSql}
					from Notebooks nb
					inner join SyncItems s on nb.NotebookId = s.NotebookId
					where s.Kind = @Kind and s.SyncDocId is null and s.IsDeleted = 0;",
					("Kind", SyncItemKindMapper.Map(SyncItemKind.NotebookHeading)));

				foreach (var item in notebookRecordItems)
				{
					var notebookRecord = item.Item1;
					var syncRecord = item.Item2;
					syncItems.Add(c_notebookSyncIdPrefix + notebookRecord.NotebookId.ToString(CultureInfo.InvariantCulture), NotesDataUtility.CreateNotebookSyncItem(syncRecord, notebookRecord, m_userId, SyncItemPurpose.CreateNew));
				}
			}

			return syncItems;
		}

		/// <summary>
		/// Associates a SyncDocId/RevisionNumber with a sync item. Assumes that all of the items have SyncStatus == New.
		/// </summary>
		/// <remarks>This should only be called by the same repository that returned those items from GetNeededSyncItemsAsync.</remarks>
		/// <param name="syncItems">The context returned from GetNeededSyncItems.</param>
		/// <param name="cancellationToken">The cancellation token for cancelling the operation.</param>
		public async Task UpdateNeededSyncItemsAsync(IReadOnlyDictionary<string, SyncItemDto> syncItems, CancellationToken cancellationToken)
		{
			// All updates share one transaction, so either every matched row gets its ids or none
			// does.
			using (var connector = OpenConnector())
			using (connector.BeginTransaction())
			{
				// get sync item IDs for all notes
				var noteIdSyncItemIdKinds = connector.QueryNoCache<(long NoteId, long SyncItemId, SyncItemKind SyncItemKind)>($@"
					select note.NoteId, syncItem.SyncItemId, syncItem.Kind
					from SyncItems syncItem
					inner join Notes note on note.NoteId = syncItem.NoteId
					where syncItem.SyncDocId is null
					and note.NoteId in ({syncItems.Keys.Where(x => x.StartsWith(c_noteSyncIdPrefix, StringComparison.Ordinal)).Select(x => x.Substring(c_noteSyncIdPrefix.Length)).Where(x => long.TryParse(x, NumberStyles.None, CultureInfo.InvariantCulture, out _)).Join(", ")});");

				foreach (var noteIdSyncItemIdKind in noteIdSyncItemIdKinds)
				{
					cancellationToken.ThrowIfCancellationRequested();

					// The key is rebuilt from the numeric id, so it matches only when the caller's
					// key used the same invariant digits.
					var syncItem = syncItems[c_noteSyncIdPrefix + noteIdSyncItemIdKind.NoteId.ToInvariantString()];
					// The heading row takes the document id, revision and epoch from the service
					// item.
					if (noteIdSyncItemIdKind.SyncItemKind == SyncItemKind.NoteHeading)
					{
						connector.Execute(@"
							update SyncItems
							set SyncDocId = @SyncDocId, RevisionNumber = @RevisionNumber, Epoch = @Epoch
							where SyncItemId = @SyncItemId;",
							("SyncDocId", SyncId.Parse(syncItem.Id).DocId),
							("RevisionNumber", syncItem.Sync.RevisionNumber),
							("Epoch", syncItem.Sync.Epoch),
							("SyncItemId", noteIdSyncItemIdKind.SyncItemId));
					}
					else
					{
						// Other rows of the same note get only the document id; their revision and
						// epoch are left as they are.
						connector.Execute(@"
							update SyncItems
							set SyncDocId = @SyncDocId
							where SyncItemId = @SyncItemId;",
							("SyncDocId", SyncId.Parse(syncItem.Id).DocId),
							("SyncItemId", noteIdSyncItemIdKind.SyncItemId));
					}
				}

				// get sync item IDs for all notebooks
				var notebookIdSyncItemIds = connector.QueryNoCache<(long NotebookId, long SyncItemId)>($@"
					select notebook.NotebookId, syncItem.SyncItemId
					from SyncItems syncItem
					inner join Notebooks notebook on notebook.NotebookId = syncItem.NotebookId
					where syncItem.Kind = {SyncItemKindMapper.Map(SyncItemKind.NotebookHeading)} and syncItem.SyncDocId is null
					and notebook.NotebookId in ({syncItems.Keys.Where(x => x.StartsWith(c_notebookSyncIdPrefix, StringComparison.Ordinal)).Select(x => x.Substring(c_notebookSyncIdPrefix.Length)).Where(x => long.TryParse(x, NumberStyles.None, CultureInfo.InvariantCulture, out _)).Join(", ")});");

				foreach (var notebookIdSyncItemId in notebookIdSyncItemIds)
				{
					cancellationToken.ThrowIfCancellationRequested();

					var syncItem = syncItems[c_notebookSyncIdPrefix + notebookIdSyncItemId.NotebookId.ToInvariantString()];
					connector.Execute(@"
						update SyncItems
						set SyncDocId = @SyncDocId, RevisionNumber = @RevisionNumber, Epoch = @Epoch
						where SyncItemId = @SyncItemId;",
						("SyncDocId", SyncId.Parse(syncItem.Id).DocId),
						("RevisionNumber", syncItem.Sync.RevisionNumber),
						("Epoch", syncItem.Sync.Epoch),
						("SyncItemId", notebookIdSyncItemId.SyncItemId));
				}

				connector.CommitTransaction();
			}
		}

		/// <summary>
		/// Gathers the list of items that needs to be uploaded/deleted to the server, and marks them in process.
		/// </summary>
		public async Task<IReadOnlyList<SyncItemDto>> GatherItemsToSubmitAsync(bool includeErrorItems, CancellationToken cancellationToken)
		{
			var syncItems = new List<SyncItemDto>();

			using (var connector = OpenConnector())
			using (connector.BeginTransaction())
			{
				var notesDataMapper = CreateNotesDataMapper(connector);
				// Rows already in Submitting are picked up again together with Modified rows;
				// SubmitError rows only when asked.
				var itemSyncStates = new List<int>() { SyncItemState.Modified, SyncItemState.Submitting };
				if (includeErrorItems)
					itemSyncStates.Add(SyncItemState.SubmitError);
				// The states are integers from code, joined into the SQL text as a list such as
				// "1, 2".
				var itemSyncStateInPart = itemSyncStates.Select(x => x.ToInvariantString()).Join(", ");

				// notes
				var noteRecordItems = connector.Query<(NoteRecord, SyncItemRecord)>($@"
					select {s_noteColumnsSql}, null, {s_syncItemColumnsSql}
					from Notes n
					inner join SyncItems s on n.NoteId = s.NoteId
					where SyncDocId is not null and SyncState in ({itemSyncStateInPart})
					order by s.SyncItemId desc;");

				foreach (var item in noteRecordItems)
				{
					cancellationToken.ThrowIfCancellationRequested();

					var noteRecord = item.Item1;
					var syncRecord = item.Item2;
					syncItems.Add(NotesDataUtility.CreateNoteSyncItem(syncRecord, noteRecord, m_userId, SyncItemPurpose.Upload, notesDataMapper));

					// Each row is marked as submitting in the same transaction that reads it. If the
					// method throws before the commit, the rows keep their earlier state.
					connector.Execute(@"
						update SyncItems
						set SyncState = @SyncState
						where SyncItemId = @SyncItemId;",
						("SyncState", SyncItemState.Submitting),
						("SyncItemId", syncRecord.SyncItemId));
				}

				// notebooks
				var notebookRecordItems = connector.Query<(NotebookRecord, SyncItemRecord)>($@"
					select {s_notebookColumnsSql}, null, {s_syncItemColumnsSql}
					from Notebooks nb
					inner join SyncItems s on nb.NotebookId = s.NotebookId
					where SyncDocId is not null and SyncState in ({itemSyncStateInPart})
					order by s.SyncItemId desc;");

				// Notebook items are added after all note items, so the result lists notes first,
				// each group newest first.
				foreach (var item in notebookRecordItems)
				{
					cancellationToken.ThrowIfCancellationRequested();

					var notebookRecord = item.Item1;
					var syncRecord = item.Item2;
					syncItems.Add(NotesDataUtility.CreateNotebookSyncItem(syncRecord, notebookRecord, m_userId, SyncItemPurpose.Upload));

					// Same state change as for notes, in the same transaction.
					connector.Execute(@"
						update SyncItems
						set SyncState = @SyncState
						where SyncItemId = @SyncItemId;",
						("SyncState", SyncItemState.Submitting),
						("SyncItemId", syncRecord.SyncItemId));
				}

				connector.CommitTransaction();
			}

			return syncItems;
		}

		public async Task<IReadOnlyList<string>> GetItemIdsWithDownloadErrorAsync(CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			{
				// Each id is rebuilt from the stored document id and kind, in the form
				// SyncId.Parse accepts.
				var itemIdsWithDownloadErrors = connector.Enumerate<SyncItemRecord>($@"
					select {s_syncItemColumnsSql}
					from SyncItems s
					where SyncDocId is not null and SyncState = @SyncState;",
					("SyncState", SyncItemState.DownloadError))
					.Select(syncItemRecord => new SyncId(syncItemRecord.SyncDocId, syncItemRecord.Kind).ToString())
					.ToList();

				// Logs only when something was found.
				if (itemIdsWithDownloadErrors.Count != 0)
					Log.Info("Found {0} items with download error.", itemIdsWithDownloadErrors.Count);

				return itemIdsWithDownloadErrors;
			}
		}

		/// <param name="syncIds">The sync IDs to retrieve.</param>
		/// <param name="cancellationToken">The cancellation token for cancelling the operation.</param>
		/// <returns>The requested sync items.</returns>
		public async Task<IReadOnlyList<SyncItemDto>> GetRequestedItemsAsync(IEnumerable<string> syncIds, CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			{
				var notesDataMapper = CreateNotesDataMapper(connector);

				// partition sync IDs into separate (non-SQL-injectible) lists
				var parsedSyncIds = syncIds.Select(SyncId.Parse).ToList();
				// Ids are split by document kind; an id of any other kind is dropped and produces
				// no item.
				var noteSyncIds = parsedSyncIds.Where(x => x.DocKind == SyncDocKind.Note).ToList();
				var notebookSyncIds = parsedSyncIds.Where(x => x.DocKind == SyncDocKind.Notebook).ToList();
				var syncItems = new List<SyncItemDto>();

				// notes
				if (noteSyncIds.Count > 0)
				{
					// One OR clause per id with numbered parameters; two ids give "(SyncDocId =
					// @SyncDocId0 and s.Kind = @Kind0) or (SyncDocId = @SyncDocId1 and s.Kind =
					// @Kind1)", so values never enter the SQL text.
					var noteRecordItems = connector.QueryNoCache<(NoteRecord, SyncItemRecord)>($@"
						select {s_noteColumnsSql}, null, {s_syncItemColumnsSql}
						from Notes n
						inner join SyncItems s on n.NoteId = s.NoteId
						where " + noteSyncIds.Select((_, index) => StringUtility.FormatInvariant("(SyncDocId = @SyncDocId{0} and s.Kind = @Kind{0})", index)).Join(" or ") + ";",
						noteSyncIds.SelectMany((x, index) => new[] { ($"SyncDocId{index}", (object) x.DocId), ($"Kind{index}", (object) x.Kind) }));

					// Ids with no stored row are simply missing from the result; nothing reports
					// them.
					foreach (var item in noteRecordItems)
						syncItems.Add(NotesDataUtility.CreateNoteSyncItem(item.Item2, item.Item1, m_userId, SyncItemPurpose.Download, notesDataMapper));
				}

				// notebooks
				if (notebookSyncIds.Count > 0)
				{
					// Skipped when there are no notebook ids, since an empty list would leave
					// nothing after "where".
					var notebookRecordItems = connector.QueryNoCache<(NotebookRecord, SyncItemRecord)>($@"
						select {s_notebookColumnsSql}, null, {s_syncItemColumnsSql}
						from Notebooks nb
						inner join SyncItems s on nb.NotebookId = s.NotebookId
						where " + notebookSyncIds.Select((_, index) => StringUtility.FormatInvariant("(SyncDocId = @SyncDocId{0} and s.Kind = @Kind{0})", index)).Join(" or ") + ";",
						notebookSyncIds.SelectMany((x, index) => new[] { ($"SyncDocId{index}", (object) x.DocId), ($"Kind{index}", (object) x.Kind) }));

					foreach (var item in notebookRecordItems)
						syncItems.Add(NotesDataUtility.CreateNotebookSyncItem(item.Item2, item.Item1, m_userId, SyncItemPurpose.Download));
				}

				// Notes come before notebooks, not in the order of the requested ids.
				return syncItems;
			}
		}
	}
}
