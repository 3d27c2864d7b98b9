/*
 * Keeps the SQLite bookkeeping for syncing notes and notebooks: each sync item row moves from
 * Submitting to Submitted with an upload id, then to Synced, or back to Modified. The same code
 * records uploads and sync properties, writes cached word-number sets, flags notes for anchor
 * updates and rebuilds reference sort keys. Each method opens its own connector through
 * OpenConnector, and each that writes does so inside a transaction committed as its last step, so
 * an early return or exception skips the commit. StoreUploadAsync tags rows with an upload id, and
 * TryMarkItemAsSyncedAsync and DeleteUploadAsync act only on rows still tagged with that id.
 * VerifyDataTypePreferencesAsync loads data type preferences once under a semaphore, and that load
 * can rebuild the sort keys.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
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
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository
	{
#region ISyncClientStore
		public event EventHandler<FacilitySyncItemChangeEventArgs> ItemChanged;

#pragma warning disable 1998
		/// <summary>
		/// Returns false with nothing written when the row is missing, is no longer Submitted or
		/// belongs to another upload. Otherwise it marks the row Synced, then purges the whole note
		/// or notebook, or just this row, as the checks below allow.
		/// </summary>
		public async Task<bool> TryMarkItemAsSyncedAsync(string syncId, long revisionNumber, int epoch, string successUploadId, CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			using (connector.BeginTransaction())
			{
				var syncInfo = SyncId.Parse(syncId);

				var syncItem = connector.QueryFirstOrDefault<SyncItemRecord>(@"
					select " + s_syncItemColumnsSql + @"
					from SyncItems s
					where SyncDocId = @SyncDocId and Kind = @Kind;",
					("SyncDocId", syncInfo.DocId),
					("Kind", syncInfo.Kind));

				// if the item has already been modified since it was submitted, don't do anything to it
				if (syncItem == null || syncItem.SyncState != SyncItemState.Submitted || syncItem.LastUploadId != successUploadId)
					return false;

				connector.Execute(@"
					update SyncItems set
						LastUploadId = null,
						RevisionNumber = @RevisionNumber,
						Epoch = @Epoch,
						SyncState = @SyncState
					where SyncItemId = @SyncItemId;",
					("RevisionNumber", revisionNumber),
					("Epoch", epoch),
					("SyncState", SyncItemState.Synced),
					("SyncItemId", syncItem.SyncItemId));

				// Exactly one of these ids gets set, taken from the item row; the null-forgiving
				// access assumes the row's matching id column is filled for its document kind.
				long? noteId = null;
				long? notebookId = null;
				string syncDocIdColumnName;
				switch (syncInfo.DocKind)
				{
				case SyncDocKind.Note:
					noteId = syncItem.NoteId!.Value;
					syncDocIdColumnName = "NoteId";
					break;
				case SyncDocKind.Notebook:
					notebookId = syncItem.NotebookId!.Value;
					syncDocIdColumnName = "NotebookId";
					break;
				default:
					throw new InvalidOperationException($"Unexpected document kind: {syncInfo.DocKind}");
				}

				// This reads every row of the same note or notebook, including the one just
				// updated. Because it runs in the same transaction, that row is already seen as
				// Synced.
				var syncDocItems = connector.Query<SyncItemRecord>(@"
					select " + s_syncItemColumnsSql + @"
					from SyncItems s
					where " + syncDocIdColumnName + @" = @" + syncDocIdColumnName + @";",
					(syncDocIdColumnName, noteId != null ? noteId : (object?) notebookId!));

				// The note or notebook is purged only when its main row (NotebookHeading or NoteHeading kind) is
				// deleted and every item belonging to it is synced. Otherwise only this one item
				// row can be dropped. SingleOrDefault throws if more than one main row exists.
				if (syncDocItems.SingleOrDefault(x => x.Kind == SyncItemKind.NotebookHeading || x.Kind == SyncItemKind.NoteHeading)?.IsDeleted == true &&
					syncDocItems.All(item => item.SyncState == SyncItemState.Synced))
				{
					// all items for this note/notebook are unmodified: we can remove the note/notebook from the database
					connector.ExecuteNoCache(@"
						delete from SyncItems
						where SyncItemId in (" + StringUtility.Join(syncDocItems.Select(x => InvariantConvert.ToInvariantString(x.SyncItemId)), ", ") + @");",
						new ValueTuple<string, object>[0]);

					// The sync rows are removed before the Notes or Notebooks row they point to.
					if (noteId != null)
					{
						connector.Execute(@"
							delete from Notes
							where NoteId = @NoteId;",
							("NoteId", noteId.Value));
					}
					else
					{
						connector.Execute(@"
							delete from Notebooks
							where NotebookId = @NotebookId;",
							("NotebookId", notebookId!.Value));
					}
				}
				else
				{
					// this item is deleted: we can remove it from the database
					if (syncItem.Kind != SyncItemKind.NotebookHeading && syncItem.Kind != SyncItemKind.NoteHeading && syncItem.IsDeleted)
					{
						// Only a non-heading item row is removed here. A deleted heading row is
						// kept until every item of its note or notebook is synced and the purge
						// branch above removes it.
						connector.Execute(@"
						delete from SyncItems
						where SyncItemId = @SyncItemId;",
						("SyncItemId", syncItem.SyncItemId));
					}
				}

				connector.CommitTransaction();
				return true;
			}
		}
#pragma warning restore 1998

#pragma warning disable 1998
		/// <summary>
		/// True when no row has a state other than Synced, including when SyncItems is empty; limit
		/// 1 stops at the first unsynced row.
		/// </summary>
		public async Task<bool> IsFullySyncedAsync(CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			{
				return connector.QueryFirstOrDefault<long?>(@"
					select SyncItemId
					from SyncItems
					where SyncState != @Synced
					limit 1;",
					("Synced", SyncItemState.Synced)) == null;
			}
		}
#pragma warning restore 1998

#pragma warning disable 1998
		public async Task SyncFinishedAsync(CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			{
				// The cheap probe avoids opening a transaction when both tables are empty. Inside,
				// the flag updates run before the deletes because they read the ids from those
				// tables.
				if (connector.QueryFirstOrDefault<long?>(@"select NoteId from SyncingNotes union all select NotebookId from SyncingNotebooks limit 1;") != null)
				{
					using (connector.BeginTransaction())
					{
						connector.Execute(@"
							update Notes set IsSyncing = 0 where NoteId in (select NoteId from SyncingNotes);
							update Notebooks set IsSyncing = 0 where NotebookId in (select NotebookId from SyncingNotebooks);
							delete from SyncingNotes;
							delete from SyncingNotebooks;");
						connector.CommitTransaction();
					}
				}
			}
		}
#pragma warning restore 1998

#pragma warning disable 1998
		/// <summary>
		/// Records the upload with its rendered time, then for each sync id moves that document's
		/// rows from Submitting to Submitted and tags them with the upload id. Rows in any other
		/// state are left untouched.
		/// </summary>
		public async Task StoreUploadAsync(string uploadId, IEnumerable<string> syncIds, DateTime utcDateTime, CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			using (connector.BeginTransaction())
			{
				connector.Execute(@"
					insert into SyncUploads (UploadId, UtcDateTime)
					values (@UploadId, @UtcDateTime);",
					("UploadId", uploadId),
					("UtcDateTime", NotesApiUtility.RenderDateTime(utcDateTime)));

				foreach (var syncId in syncIds.Select(SyncId.Parse))
				{
					// Cancelling here throws before the commit, so neither the upload row nor any
					// earlier updates are committed.
					cancellationToken.ThrowIfCancellationRequested();
					string syncDocKindCondition;
					// SyncDocId alone does not say whether it is a note or a notebook, so the
					// condition limits the update to rows of the parsed kind. No Kind filter is
					// applied, so every item row of that document is matched.
					if (syncId.DocKind == SyncDocKind.Note)
						syncDocKindCondition = "NoteId is not null";
					else if (syncId.DocKind == SyncDocKind.Notebook)
						syncDocKindCondition = "NotebookId is not null";
					else
						throw new InvalidOperationException("Unexpected DocKind.");

					connector.Execute(@"
						update SyncItems
						set LastUploadId = @UploadId, SyncState = @SyncStateSubmitted
						where SyncState = @SyncStateSubmitting and " + syncDocKindCondition + @" and SyncDocId = @SyncDocId;",
						("UploadId", uploadId),
						("UtcDateTime", NotesApiUtility.RenderDateTime(utcDateTime)),
						("SyncDocId", syncId.DocId),
						("SyncStateSubmitted", SyncItemState.Submitted),
						("SyncStateSubmitting", SyncItemState.Submitting));
				}

				connector.CommitTransaction();
			}
		}
#pragma warning restore 1998

#pragma warning disable 1998
		/// <summary>
		/// Removes the upload and returns its still-Submitted rows to Modified, untagged. Rows
		/// already marked Synced had LastUploadId cleared, so this leaves them alone.
		/// </summary>
		public async Task DeleteUploadAsync(string uploadId, CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			using (connector.BeginTransaction())
			{
				connector.Execute(@"
					delete from SyncUploads
					where UploadId = @UploadId;

					update SyncItems set
						LastUploadId = null,
						SyncState = @SyncStateModified
					where LastUploadId = @UploadId and SyncState = @SyncStateSubmitted;",
					("UploadId", uploadId),
					("SyncStateModified", SyncItemState.Modified),
					("SyncStateSubmitted", SyncItemState.Submitted));

				connector.CommitTransaction();
			}
		}
#pragma warning restore 1998

#pragma warning disable 1998
		/// <summary>
		/// With a null cutoff every upload id is returned. Otherwise the cutoff is rendered by the
		/// same RenderDateTime used in StoreUploadAsync, and rows whose stored text sorts ordinally
		/// before it are kept.
		/// </summary>
		public async Task<IReadOnlyList<string>> GetUploadIdsAsync(DateTime? olderThanUtcDateTime, CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			{
				var uploads = connector.Enumerate<SyncUploadRecord>(@"
					select SyncUploadId, UploadId, UtcDateTime
					from SyncUploads;");

				if (olderThanUtcDateTime != null)
					uploads = uploads.Where(record => string.CompareOrdinal(record.UtcDateTime, NotesApiUtility.RenderDateTime(olderThanUtcDateTime.Value)) < 0).ToList();

				return uploads.Select(record => record.UploadId).ToList();
			}
		}
#pragma warning restore 1998

#pragma warning disable 1998
		/// <summary>
		/// The key is the enum member's name; an absent key yields null.
		/// </summary>
		public async Task<string?> GetPropertyAsync(FacilitySyncClientProperty property, CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			{
				return connector.QueryFirstOrDefault<string?>(@"
					select Value
					from SyncProperties
					where Key = @Key;",
					("Key", property.ToString()));
			}
		}
#pragma warning restore 1998

#pragma warning disable 1998
		public async Task SetPropertyAsync(FacilitySyncClientProperty property, string? value, CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			using (connector.BeginTransaction())
			{
				// An upsert: the update runs first, and only when it touches zero rows is a new
				// key inserted. The transaction keeps the two steps together, and a null value is
				// stored as null.
				if (connector.Execute(@"
					update SyncProperties
					set Value = @Value
					where Key = @Key;",
					("Value", value),
					("Key", property.ToString())) == 0)
				{
					connector.Execute(@"
					insert into SyncProperties (Key, Value)
					values (@Key, @Value);",
					("Value", value),
					("Key", property.ToString()));
				}

				connector.CommitTransaction();
			}
		}
#pragma warning restore 1998

		/// <summary>
		/// Reads the schema version from Info; with no row QueryFirstOrDefault gives 0.
		/// </summary>
		public static int GetCurrentDatabaseVersion(DbConnector connector) =>
			connector.QueryFirstOrDefault<int>(@"select Version from Info;");
#endregion

#region INotesClientRepository
		public event EventHandler? AnchorsUpdated;
		public event EventHandler? NeedsCacheSave;

		/// <summary>
		/// Pending sets are copied and cleared under the lock, so other threads can keep adding
		/// while the database writes run outside it.
		/// </summary>
		public async Task SaveCacheAsync(CancellationToken cancellationToken)
		{
			List<KeyValuePair<(long ResourceVersionId, int Offset, int PastEnd), WordNumberSet>> wordNumberSetsToCache;
			lock (m_wordNumberSetsToCache)
			{
				wordNumberSetsToCache = m_wordNumberSetsToCache.ToList();
				m_wordNumberSetsToCache.Clear();
			}

			using (var connector = OpenConnector())
			using (connector.BeginTransaction())
			{
				// cache word numbers (but only those that are below a size threshold, to avoid huge blobs in the database)
				foreach (var kvp in wordNumberSetsToCache)
				{
					byte[]? wordNumbersBytes = null;
					// Sets larger than c_maxCachedWordNumberCount store only their count, and
					// WordNumbers stays null.
					if (kvp.Value.Count <= c_maxCachedWordNumberCount)
						wordNumbersBytes = kvp.Value.Save();

					// An empty serialized set is also written as null. Rows are matched on the
					// resource version and the offset range of the text.
					connector.Execute(@"
						update NoteAnchorTextRanges
						set WordNumberCount = @WordNumberCount, WordNumbers = @WordNumbers
						where ResourceVersionId = @ResourceVersionId and Offset = @Offset and PastEnd = @PastEnd;",
						("ResourceVersionId", kvp.Key.ResourceVersionId),
						("Offset", kvp.Key.Offset),
						("PastEnd", kvp.Key.PastEnd),
						("WordNumberCount", kvp.Value.Count),
						("WordNumbers", wordNumbersBytes != null && wordNumbersBytes.Length > 0 ? wordNumbersBytes.ToArray() : null));
				}

				connector.CommitTransaction();
			}
		}
#endregion

#region INotesCommonRepository
#pragma warning disable 1998
		/// <summary>
		/// Replaces the whole NeedsAnchorUpdateNotes table with one row per note, each with the
		/// value 1.
		/// </summary>
		public async Task AllAnchorsNeedUpdateAsync(CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			using (connector.BeginTransaction())
			{
				connector.Execute(@"
					delete from NeedsAnchorUpdateNotes;

					insert into NeedsAnchorUpdateNotes
					select NoteId, 1 from Notes;");
				connector.CommitTransaction();
			}
		}
#pragma warning restore 1998
#endregion

		/// <summary>
		/// The type names are joined with ";" and compared with the stored string. For example,
		/// ["A","B"] becomes "A;B", so a reorder to "B;A" also triggers a rebuild. Only then is
		/// every reference's sort key recomputed and the new string saved; QueryFirst throws if
		/// BibleDataTypeInfo is empty.
		/// </summary>
		public async Task ResetReferenceSortKeysAsync(IReadOnlyList<string> bibleDataTypes, CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			using (connector.BeginTransaction())
			{
				string newValue = String.Join(";", bibleDataTypes);
				string oldValue = connector.QueryFirst<string>("select BibleDataTypeNames from BibleDataTypeInfo limit 1;");
				if (newValue != oldValue)
				{
					var stopwatch = Stopwatch.StartNew();
					Log.Info("Bible data types changed; updating sort keys. (new={0} old={1})", newValue, oldValue);
					foreach (var record in connector.Query<(long NoteId, int AnchorIndex, string Reference)>("select NoteId, AnchorIndex, Reference from NoteAnchorFacetReferences;"))
					{
						// Each key comes from the library service one reference at a time, awaited
						// while the transaction stays open.
						var sortKey = await m_digitalLibraryService.GetReferenceSortKeyAsync(record.Reference, bibleDataTypes, cancellationToken).ConfigureAwait(false);
						connector.Execute("update NoteAnchorFacetReferences set SortKey = @SortKey where NoteId = @NoteId and AnchorIndex = @AnchorIndex;",
							("NoteId", record.NoteId),
							("AnchorIndex", record.AnchorIndex),
							("SortKey", sortKey));
					}

					connector.Execute("update BibleDataTypeInfo set BibleDataTypeNames = @BibleDataTypeNames;",
						("BibleDataTypeNames", newValue));

					connector.CommitTransaction();
					Log.Info("Reference sort keys updated. ({0}ms)", stopwatch.ElapsedMilliseconds);
				}
			}
		}

		/// <summary>
		/// m_whenDisposed is cleared after being invoked, so a second Dispose does not call it
		/// again.
		/// </summary>
		public void Dispose()
		{
			m_milestonesCache.Dispose();
			m_whenDisposed?.Invoke();
			m_whenDisposed = null;
		}

		/// <summary>
		/// The unlocked check lets callers skip the semaphore once both fields are set.
		/// </summary>
		private async Task VerifyDataTypePreferencesAsync(DbConnector connector, CancellationToken cancellationToken)
		{
			if (m_dataTypePreferences != null && m_bibleBookOrderSql != null)
				return;

			await m_bibleDataTypeNamesSemaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
			using (Scope.Create(() => m_bibleDataTypeNamesSemaphore.Release()))
			{
				// This is checked again after acquiring the semaphore, so concurrent callers that
				// waited load the preferences only once. Both fields are checked, as on the fast
				// path, since m_bibleBookOrderSql is assigned later in the same block.
				if (m_dataTypePreferences != null && m_bibleBookOrderSql != null)
					return;

				// Fetching preferences also runs ResetReferenceSortKeysAsync, so stored sort keys
				// match the current Bible data types before any ordering SQL is built.
				m_dataTypePreferences = await m_digitalLibraryService.GetDataTypePreferencesAsync(cancellationToken).ConfigureAwait(false);
				await ResetReferenceSortKeysAsync(m_dataTypePreferences.BibleDataTypes, cancellationToken).ConfigureAwait(false);
				// By default rows order by the raw book number.
				m_bibleBookOrderSql = "fr.BibleBook";
				if (m_dataTypePreferences.BibleBooks.Count != 0)
				{
					int maxBook = m_dataTypePreferences.BibleBooks.Max();
					Verify.IsTrue(maxBook < 1000);
					// Preferred books come first, followed by 1 to the highest preferred number
					// without repeats. For example, [3,1] gives [3,1,2] and "case fr.BibleBook
					// when 3 then 1 when 1 then 2 when 2 then 3 else fr.BibleBook end"; books
					// above the maximum fall to else.
					var bibleBookOrder = m_dataTypePreferences.BibleBooks.Concat(Enumerable.Range(1, maxBook)).Distinct().ToList();
					m_bibleBookOrderSql = "case fr.BibleBook " + String.Join(" ", bibleBookOrder.Select((x, i) => $"when {x} then {i + 1}")) + " else fr.BibleBook end";
				}
			}
		}

		/// <summary>
		/// Each call gets a new connector from the factory delegate, and each caller disposes its
		/// own connector.
		/// </summary>
		private DbConnector OpenConnector()
		{
			return m_openConnector();
		}
	}
}
