/*
 * Applies a batch of downloaded sync items to the local SQLite store in one transaction, creating,
 * updating or deleting SyncItems rows and the Notes or Notebooks rows they point to. Each item is
 * first checked against its local row, and items holding unsent local edits are left alone.
 * Notebook heading fields are written here directly, while note content goes through
 * UpdateNoteAsync. Change trackers keyed by external ID collect the changed columns during the
 * loop. After the commit, anchors are refreshed for any note touched by a NoteAnchors item, and
 * only then are the trackers disposed.
 */
using System.Runtime.CompilerServices;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.FacilitySync;
using Facility.Core;
using Torbevex.Data;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.v1;
using Libronix.Utility.Invariant;
using Libronix.Utility.Logging;
using Libronix.Utility;

namespace Torbevex.NotesApi.ClientData
{
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>, IDisposable
	{
		/// <summary>
		/// When conflictUploadId is non-null, applied items are marked SubmitError rather than
		/// Synced, and a local Submitted row whose LastUploadId equals it may be overwritten.
		/// </summary>
		private async Task DoIntegrateItemsAsync(IEnumerable<SyncItemDto> syncItems, string conflictUploadId, CancellationToken cancellationToken)
		{
			// Trackers are reached through GetNoteTracker or GetNotebookTracker by external ID, so
			// changes to one document across several items share a list entry here.
			var trackers = new List<ChangeTracker>();
			// Anchor refresh is deferred, so IDs are only gathered during the loop.
			var noteIdsToUpdateAnchors = new List<long>();
			// One connection and one transaction cover the whole batch, and CommitTransaction is
			// reached only if every item is processed without throwing.
			using (var connector = OpenConnector())
			using (connector.BeginTransaction())
			{
				foreach (var syncItem in syncItems)
				{
					// Checked once per item; a cancellation skips the commit, so no part of the
					// batch is committed.
					cancellationToken.ThrowIfCancellationRequested();
					// A document can have several sync items of different kinds that share one
					// DocId, so DocId alone identifies the document and DocId plus Kind identifies
					// the item.
					var syncId = SyncId.Parse(syncItem.Id);

					// local state
					Verify.IsNotNull(syncItem.Sync.User);
					// The local row is matched on both SyncDocId and Kind, so it is null when this
					// kind of item has never been stored for the document.
					var item = connector.QueryFirstOrDefault<SyncItemRecord>($@"
						select {s_syncItemColumnsSql}
						from SyncItems s
						where SyncDocId = @SyncDocId and Kind = @Kind;", ("SyncDocId", syncId.DocId), ("Kind", syncId.Kind));
					// An item is applied when there is no local row, or when the row is neither
					// SubmitError nor Modified and is either not Submitted or was submitted under
					// conflictUploadId. For example, a Submitted row with LastUploadId "u1" is
					// applied when conflictUploadId is "u1" and skipped when it is null.
					if (item == null || (item.SyncState != SyncItemState.SubmitError && item.SyncState != SyncItemState.Modified &&
						(item.SyncState != SyncItemState.Submitted || item.LastUploadId == conflictUploadId)))
					{
						var syncDocKind = syncId.DocKind;

						// A missing IsDeleted flag counts as not deleted.
						bool isDeleted = syncItem.Sync.IsDeleted ?? false;
						bool deletedAll = false;
						// The whole document is removed only when a heading item that already has
						// a local row arrives deleted.
						if (isDeleted && item != null && (item.Kind == SyncItemKind.NoteHeading || item.Kind == SyncItemKind.NotebookHeading))
						{
							var items = connector.Query<SyncItemRecord>($@"
								select {s_syncItemColumnsSql}
								from SyncItems s
								where SyncDocId = @SyncDocId;", ("SyncDocId", syncId.DocId));
							// The list always holds the heading row itself. A sibling that is
							// neither a heading nor Synced means local edits are pending, so the
							// whole-document delete is skipped and the per-item path below runs.
							if (items.All(x => x.Kind == SyncItemKind.NoteHeading || x.Kind == SyncItemKind.NotebookHeading || x.SyncState == SyncItemState.Synced))
							{
								// The IDs are longs formatted invariantly, so the inlined list
								// holds only numbers.
								connector.ExecuteNoCache($@"
									delete from SyncItems
									where SyncItemId in ({string.Join(", ", items.Select(x => x.SyncItemId.ToInvariantString()))});");
								switch (syncDocKind)
								{
								case SyncDocKind.Note:
									{
										// The external ID is read before the delete so the tracker
										// can be keyed by it; when the note row is already gone it
										// is null and no tracker is recorded.
										var externalId = connector.QueryFirstOrDefault<string>($@"select ExternalId from Notes where NoteId = @NoteId;", ("NoteId", item.NoteId));
										connector.Execute($@"delete from Notes where NoteId = @NoteId;", ("NoteId", item.NoteId));
										if (externalId is object)
											GetNoteTracker(externalId, trackers).AddField(NoteField.IsDeleted);
									}
									break;

								case SyncDocKind.Notebook:
									{
										var externalId = connector.QueryFirstOrDefault<string>($@"select ExternalId from Notebooks where NotebookId = @NotebookId;", ("NotebookId", item.NotebookId));
										connector.Execute($@"delete from Notebooks where NotebookId = @NotebookId;", ("NotebookId", item.NotebookId));
										if (externalId is object)
											GetNotebookTracker(externalId, trackers).AddField(NotebookField.IsDeleted);
									}
									break;

								default:
									// Any other document kind throws inside the transaction, so
									// the batch is not committed.
									throw new InvalidOperationException($"Unexpected document kind: {syncDocKind}");
								}
								deletedAll = true;
							}
						}

						// After a partial delete, only this item's sync row is removed, and the
						// note or notebook lookup below still runs.
						if (!deletedAll)
						{
							// Don't delete notes or notebooks that haven't been uploaded.
							if (isDeleted && item != null)
							{
								connector.Execute($@"
									delete from SyncItems
									where SyncItemId = @SyncItemId;", ("SyncItemId", item.SyncItemId));
							}

							if (!deletedAll)
							{
								if (syncDocKind == SyncDocKind.Note)
								{
									// With no local row of this kind, the note ID is taken from
									// any sibling row of the same document that already links a
									// note; it stays null when none does.
									long? noteId = item?.NoteId ?? connector.QueryFirstOrDefault<SyncItemRecord>($@"
										select {s_syncItemColumnsSql}
										from SyncItems s
										where SyncDocId = @SyncDocId and NoteId is not null;", ("SyncDocId", syncId.DocId))?.NoteId;
									var note = noteId == null ? null : connector.QueryFirstOrDefault<NoteRecord>($@"
										select {s_noteColumnsSql}
										from Notes n
										where NoteId = @NoteId;", ("NoteId", noteId.Value));

									bool insertedNote = false;
									// Deleted items skip creation and the state update, but a note
									// that was found is still passed to UpdateNoteAsync below.
									if (!isDeleted)
									{
										// Insert a new note.
										if (note is null && syncId.Kind == SyncItemKind.NoteHeading && syncItem.NoteHeading.ExternalId != null)
										{
											// Only a NoteHeading item with an external ID can
											// create a note. An item of another kind arriving for
											// an unknown note leaves note null, and its sync row
											// is set to DownloadError. CreatedBy is stored as null
											// when it is the current user.
											connector.Execute($@"
												insert into Notes (CreatedDate, ExternalId, CreatedBy, ImportId, RevisionToken, Kind, NotebookExternalId, Role, IsSyncing)
												values (@CreatedDate, @ExternalId, @CreatedBy, @ImportId, @RevisionToken, 0, '', @Role, 1);",
												("CreatedDate", syncItem.NoteHeading.Created), ("ExternalId", syncItem.NoteHeading.ExternalId), ("CreatedBy", syncItem.NoteHeading.CreatedBy == m_userIdAsString ? null : syncItem.NoteHeading.CreatedBy), ("ImportId", syncItem.NoteHeading.ImportId), ("RevisionToken", NotesCoreUtility.CreateGuidString()), ("Role", NotesCoreUtility.MapRole(syncItem.NoteHeading.Role)));
											// last_insert_rowid is read on the same connection
											// right after the insert, so it returns the new note's
											// row ID.
											note = connector.QueryFirst<NoteRecord>($@"
												select {s_noteColumnsSql}
												from Notes n
												where NoteId = last_insert_rowid();");
											connector.Execute($@"insert into SyncingNotes (NoteId) values (@NoteId);", ("NoteId", note.NoteId));
											insertedNote = true;
										}

										// Insert a new sync item.
										if (item is null)
										{
											connector.Execute($@"
												insert into SyncItems (Kind, SyncDocId)
												values (@Kind, @SyncDocId);", ("Kind", syncId.Kind), ("SyncDocId", syncId.DocId));
											item = connector.QueryFirst<SyncItemRecord>($@"
												select {s_syncItemColumnsSql}
												from SyncItems s
												where SyncItemId = last_insert_rowid();");
										}

										// update local state
										if (note is null)
										{
											Log.Warn("Missing note record for sync ID {0}; setting state to download error.", syncId);
										}
										// SyncState is DownloadError when no note exists, Synced
										// for a plain download and SubmitError under a conflict
										// upload. LastEditorId is null for the current user and
										// otherwise the user string parsed as Int32, so a
										// non-numeric user throws and the batch is not committed.
										connector.Execute($@"
											update SyncItems set
												NoteId = @NoteId,
												LastUploadId = null,
												RevisionNumber = @RevisionNumber,
												IsDeleted = @IsDeleted,
												Epoch = @Epoch,
												SyncState = @SyncState,
												ModifiedUtc = @ModifiedUtc,
												LastEditorId = @LastEditorId,
												ExtraJson = @ExtraJson
											where SyncItemId = @SyncItemId;",
											("NoteId", note?.NoteId), ("RevisionNumber", syncItem.Sync.RevisionNumber), ("IsDeleted", isDeleted), ("Epoch", syncItem.Sync.Epoch), ("SyncState", note == null ? SyncItemState.DownloadError : conflictUploadId == null ? SyncItemState.Synced : SyncItemState.SubmitError), ("ModifiedUtc", syncItem.Sync.Modified), ("LastEditorId", syncItem.Sync.User == m_userIdAsString ? (int?) null : InvariantConvert.ParseInt32(syncItem.Sync.User)), ("ExtraJson", syncItem.Sync.Extra is null ? null : ServiceJsonUtility.ToJson(syncItem.Sync.Extra)), ("SyncItemId", item.SyncItemId));
									}
								
									// The note can be non-null here even for a deleted item, since
									// deletion only skips the block above.
									if (note != null)
									{
										var tracker = GetNoteTracker(note.ExternalId, trackers);
										if (insertedNote)
											tracker.AddColumnNames("ExternalId", "RevisionToken", "CreatedDate", "CreatedBy", "ModifiedDate", "ModifiedBy", "Kind");
										await UpdateNoteAsync(connector, note, syncId.Kind, syncItem, tracker, true, cancellationToken).ConfigureAwait(false);
										// Only NoteAnchors items can move anchors. They are refreshed
										// after the commit because UpdateAnchorsAsync opens its
										// own work outside this transaction.
										if (syncId.Kind == SyncItemKind.NoteAnchors)
											noteIdsToUpdateAnchors.Add(note.NoteId);
									}
								}
								else if (syncDocKind == SyncDocKind.Notebook)
								{
									// The notebook ID is resolved the same way as the note ID
									// above, borrowing from a sibling row of the same document
									// when this kind has no local row.
									long? notebookId = item?.NotebookId ?? connector.QueryFirstOrDefault<SyncItemRecord>($@"
										select {s_syncItemColumnsSql}
										from SyncItems s
										where SyncDocId = @SyncDocId and NotebookId is not null;", ("SyncDocId", syncId.DocId))?.NotebookId;
									var notebook = notebookId == null ? null : connector.QueryFirstOrDefault<NotebookRecord>($@"
										select {s_notebookColumnsSql}
										from Notebooks nb
										where NotebookId = @NotebookId;", ("NotebookId", notebookId.Value));
									bool insertedNotebook = false;
									if (!isDeleted)
									{
										// Insert a new notebook.
										if (notebook == null && syncId.Kind == SyncItemKind.NotebookHeading && syncItem.NotebookHeading.ExternalId != null)
										{
											// Only a NotebookHeading item with an external ID
											// creates a notebook; CreatedBy is stored as null for
											// the current user.
											connector.Execute($@"
												insert into Notebooks (CreatedDate, ExternalId, CreatedBy, ImportId, RevisionToken, Role, IsSyncing)
												values (@CreatedDate, @ExternalId, @CreatedBy, @ImportId, @RevisionToken, @Role, 1);",
												("CreatedDate", syncItem.NotebookHeading.Created), ("ExternalId", syncItem.NotebookHeading.ExternalId), ("CreatedBy", syncItem.NotebookHeading.CreatedBy == m_userIdAsString ? null : syncItem.NotebookHeading.CreatedBy), ("ImportId", syncItem.NotebookHeading.ImportId), ("RevisionToken", NotesCoreUtility.CreateGuidString()), ("Role", NotesCoreUtility.MapRole(syncItem.NotebookHeading.Role)));
											notebook = connector.QueryFirst<NotebookRecord>($@"
												select {s_notebookColumnsSql}
												from Notebooks nb
												where NotebookId = last_insert_rowid();");
											connector.Execute($@"insert into SyncingNotebooks (NotebookId) values (@NotebookId);", ("NotebookId", notebook.NotebookId));
											insertedNotebook = true;
										}

										if (item is null)
										{
											// Insert a new sync item.
											connector.Execute($@"
												insert into SyncItems (Kind, SyncDocId)
												values (@Kind, @SyncDocId);", ("Kind", syncId.Kind), ("SyncDocId", syncId.DocId));
											item = connector.QueryFirst<SyncItemRecord>($@"
												select {s_syncItemColumnsSql}
												from SyncItems s
												where SyncItemId = last_insert_rowid();");
										}

										// update local state
										if (notebook is null)
										{
											Log.Warn("Missing note record for sync ID {0}; setting state to download error.", syncId);
										}
										// The state rules match the note case: DownloadError with
										// no notebook, otherwise Synced or SubmitError depending
										// on conflictUploadId.
										connector.Execute($@"
											update SyncItems set
												NotebookId = @NotebookId,
												LastUploadId = null,
												RevisionNumber = @RevisionNumber,
												IsDeleted = @IsDeleted,
												Epoch = @Epoch,
												SyncState = @SyncState,
												ModifiedUtc = @ModifiedUtc,
												LastEditorId = @LastEditorId,
												ExtraJson = @ExtraJson
											where SyncItemId = @SyncItemId;",
											("NotebookId", notebook?.NotebookId), ("RevisionNumber", syncItem.Sync.RevisionNumber), ("IsDeleted", isDeleted), ("Epoch", syncItem.Sync.Epoch), ("SyncState", notebook == null ? SyncItemState.DownloadError : conflictUploadId == null ? SyncItemState.Synced : SyncItemState.SubmitError), ("ModifiedUtc", syncItem.Sync.Modified), ("LastEditorId", syncItem.Sync.User == m_userIdAsString ? (int?) null : InvariantConvert.ParseInt32(syncItem.Sync.User)), ("ExtraJson", syncItem.Sync.Extra is null ? null : ServiceJsonUtility.ToJson(syncItem.Sync.Extra)), ("SyncItemId", item.SyncItemId));
									}
								
									// The notebook can be non-null here for a deleted item, and
									// its deleted flag is then copied by the comparisons below.
									if (notebook != null)
									{
										var tracker = GetNotebookTracker(notebook.ExternalId, trackers);
										if (insertedNotebook)
											tracker.AddColumnNames("ExternalId", "RevisionToken", "CreatedDate", "CreatedBy", "ModifiedDate", "ModifiedBy");
										// Notebook documents accept only heading items; any other
										// kind throws and prevents the commit.
										if (syncId.Kind == SyncItemKind.NotebookHeading)
										{
											// Each field is compared first, so the tracker lists
											// only columns whose values actually change.
											if (notebook.IsDeleted != isDeleted)
											{
												notebook.IsDeleted = isDeleted;
												tracker.AddColumnName("IsDeleted");
											}
											if (notebook.IsTrashed != (syncItem.NotebookHeading.IsTrashed ?? false))
											{
												notebook.IsTrashed = syncItem.NotebookHeading.IsTrashed ?? false;
												tracker.AddColumnName("IsTrashed");
											}
											if (notebook.Title != syncItem.NotebookHeading.Title)
											{
												notebook.Title = syncItem.NotebookHeading.Title;
												tracker.AddColumnName("Title");
											}
											var role = NotesCoreUtility.MapRole(syncItem.NotebookHeading.Role);
											if (notebook.Role != role)
											{
												notebook.Role = role;
												tracker.AddColumnName("Role");
											}
										}
										else
										{
											throw new InvalidOperationException("Unexpected sync item ID: " + syncItem.Id);
										}
										// ModifiedDate only moves forward, by ordinal string
										// order, and ModifiedBy changes only together with it. An
										// incoming value that sorts equal or lower leaves both
										// untouched.
										if (string.CompareOrdinal(notebook.ModifiedDate, syncItem.Sync.Modified) < 0)
										{
											notebook.ModifiedDate = syncItem.Sync.Modified;
											tracker.AddColumnName("ModifiedDate");
											var user = syncItem.Sync.User == m_userIdAsString ? null : syncItem.Sync.User;
											if (notebook.ModifiedBy != user)
											{
												notebook.ModifiedBy = user;
												tracker.AddColumnName("ModifiedBy");
											}
										}

										// Every heading column is written back whether or not it
										// changed; the tracker alone records which ones did.
										connector.Execute($@"
											update Notebooks set
												ModifiedDate = @ModifiedDate,
												ModifiedBy = @ModifiedBy,
												IsTrashed = @IsTrashed,
												IsDeleted = @IsDeleted,
												Title = @Title,
												Role = @Role
											where NotebookId = @NotebookId;",
											("ModifiedDate", notebook.ModifiedDate), ("ModifiedBy", notebook.ModifiedBy), ("IsTrashed", notebook.IsTrashed), ("IsDeleted", notebook.IsDeleted), ("Title", notebook.Title), ("NotebookId", notebook.NotebookId), ("Role", notebook.Role));
									}
								}
								else
								{
									throw new InvalidOperationException("Invalid doc kind: " + syncDocKind);
								}
							}
						}
					}
				}

				// All inserts, updates and deletes from the loop become visible together here.
				connector.CommitTransaction();
			}

			// The refresh runs after the transaction has closed and only when at least one
			// NoteAnchors item touched an existing note.
			if (noteIdsToUpdateAnchors.Count != 0)
				await UpdateAnchorsAsync(new UpdateAnchorsRepositorySettings { NoteIds = noteIdsToUpdateAnchors }, cancellationToken).ConfigureAwait(false);

			// Trackers are disposed last, after the commit and the anchor refresh; if anything
			// earlier throws, this loop is not reached.
			foreach (var tracker in trackers)
				tracker.Dispose();
		}
	}
}
