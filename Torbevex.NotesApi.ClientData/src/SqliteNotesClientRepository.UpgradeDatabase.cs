/*
 * Upgrades a notes SQLite database by one schema version per call. UpgradeDatabase matches the
 * stored version, runs that step and writes the next version number into the Info table, returning
 * true, or returns false when no step matches. Most steps run inside a transaction that also holds
 * the version write, so the changes and the new number commit together. Steps range from plain
 * schema changes to row-by-row data migrations that parse JSON columns, move values into lookup
 * tables through SqliteNotesDataMapper, and write the JSON back. Some steps call the digital
 * library service synchronously to turn rich text into folded text, blocking until each conversion
 * completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Facility.Core;
using Torbevex.Data;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Libronix.Utility.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torbevex.NotesApi.ClientData
{
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>
	{
		/// <summary>
		/// Applies exactly one upgrade step for databaseVersion. A database at version 2 needs
		/// repeated calls, each with the version the previous call wrote (2 then 3 then 4 and so
		/// on), until false comes back. digitalLibraryService is only used by the steps starting at
		/// 5, 8 and 25, which convert rich text.
		/// </summary>
		public static bool UpgradeDatabase(DbConnector connector, int databaseVersion, INotesDigitalLibraryService digitalLibraryService)
		{
			if (databaseVersion == 2)
			{
				// The token comes from a single CreateGuidString call made before the statement
				// runs, so every note and notebook still missing a revision token receives the
				// same value.
				using (connector.BeginTransaction())
				{
					// version 2 wrote incorrect sync items for added and modified notes
					connector.ExecuteNoCache(@"
						update Notes set Kind = 0 where Kind is null;
						update SyncItems set CreatedUtc = null;
						");

					// version 2 did not write revision tokens for notes and notebooks
					connector.ExecuteNoCache(@"
						update Notes set RevisionToken = @RevisionToken where RevisionToken is null;
						update Notebooks set RevisionToken = @RevisionToken where RevisionToken is null;
						", ("RevisionToken", NotesCoreUtility.CreateGuidString()));

					// The version write sits inside the transaction, so the stored version only
					// advances in the same commit as the changes it describes.
					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 3));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 3)
			{
				using (connector.BeginTransaction())
				{
					// The new AuthorId columns are nullable text, so every existing row reads null
					// until something writes them.
					connector.ExecuteNoCache(@"
						alter table Notes add column AuthorId text;
						alter table Notebooks add column AuthorId text;
						");

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 4));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 4)
			{
				// Besides the CreatedBy columns, ModifiedDate is raised to the newest sync item
				// time for that note, counting only sync items later than a fixed cutoff and later
				// than the current ModifiedDate. When no sync item qualifies, max yields null and
				// ifnull keeps the existing ModifiedDate.
				using (connector.BeginTransaction())
				{
					// clear out old (always empty) AuthorId, then create new CreatedBy column
					connector.ExecuteNoCache(@"
						update Notes set AuthorId = null;
						update Notebooks set AuthorId = null;

						alter table Notes add column CreatedBy text;
						alter table Notebooks add column CreatedBy text;

						update Notes set ModifiedDate = ifnull(
							(select max(ModifiedUtc) from SyncItems where SyncItems.NoteId = Notes.NoteId and SyncItems.ModifiedUtc > '2018-04-09' and SyncItems.ModifiedUtc > Notes.ModifiedDate),
							(select Notes.ModifiedDate));
						");

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 5));

					connector.CommitTransaction();
				}

				return true;
			}

			if (databaseVersion == 5)
			{
				using (connector.BeginTransaction())
				{
					// The column is added before the loop fills it, so notes whose ContentRichText
					// is null keep a null FoldedContent.
					connector.ExecuteNoCache(@"alter table Notes add column FoldedContent text;");
					foreach (var note in connector.EnumerateNoCache<NoteRecord>("select NoteId, ContentRichText from Notes where ContentRichText is not null;"))
					{
						// Blocks on each conversion in turn. The plain text is then case-folded
						// with StringUtility.FoldCase and written to that note by NoteId.
						var plainText = digitalLibraryService.ConvertRichTextXmlToPlainTextAsync(note.ContentRichText, CancellationToken.None).GetAwaiter().GetResult();
						connector.ExecuteNoCache(@"update Notes set FoldedContent = @FoldedContent where NoteId = @NoteId;",
							("FoldedContent", Libronix.Utility.StringUtility.FoldCase(plainText)), ("NoteId", note.NoteId));
					}

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 6));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 6)
			{
				// Each sync item gets the largest NoteId among the items sharing its SyncDocId.
				// For example, if one SyncDocId has items with NoteIds 3 and 9, both end with 9. A
				// SyncDocId that has only one item keeps its own NoteId.
				using (connector.BeginTransaction())
				{
					// recompute SyncItems.NoteId, which erroneously locked the latest NoteId according to that SyncDocId
					connector.ExecuteNoCache(@"update SyncItems set NoteId = (select max(NoteId) from SyncItems s where s.SyncDocId = SyncItems.SyncDocId);");

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 7));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 7)
			{
				using (connector.BeginTransaction())
				{
					// Adds ModifiedBy text columns to notes and notebooks and an integer
					// LastEditorId to sync items; all three start null on existing rows.
					connector.ExecuteNoCache(@"
						alter table Notes add column ModifiedBy text;
						alter table Notebooks add column ModifiedBy text;
						alter table SyncItems add column LastEditorId int;
						");

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 8));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 8)
			{
				using (connector.BeginTransaction())
				{
					// Recomputes FoldedContent for every note with rich text through
					// GetFoldedContentAsync, not the plain-text fold used in the version 5 step,
					// and overwrites each stored value.
					foreach (var note in connector.EnumerateNoCache<NoteRecord>("select NoteId, ContentRichText from Notes where ContentRichText is not null;"))
					{
						var foldedContent = NotesCoreUtility.GetFoldedContentAsync(note.ContentRichText, digitalLibraryService, null, CancellationToken.None).GetAwaiter().GetResult();
						connector.ExecuteNoCache(@"update Notes set FoldedContent = @FoldedContent where NoteId = @NoteId;",
							("FoldedContent", foldedContent), ("NoteId", note.NoteId));
					}

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 9));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 9)
			{
				using (connector.BeginTransaction())
				{
					// The unique indexes keep one row per template id and per workflow key. Notes
					// refer to these rows through the two new integer columns.
					connector.ExecuteNoCache(@"
						alter table Notes add column AnchorWorkflowTemplateIdId int;
						alter table Notes add column AnchorWorkflowKeyId int;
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
						");

					foreach (var note in connector.EnumerateNoCache<NoteRecord>(@"select AnchorsJson, NoteId from Notes where AnchorsJson is not null;"))
					{
						// Each anchor is rebuilt when its Extra holds a workflow. The workflow
						// moves into the typed Workflow property, and whatever is left of Extra
						// stays, or becomes null when nothing remains.
						var reanchors = NotesDataUtility.MapToNoteAnchors(note);
						var newAnchors = new List<NoteAnchorDto>();
						var noteChanged = false;
						foreach (var anchor in reanchors)
						{
							var workflowExtra = anchor.Extra?["workflow"];
							if (workflowExtra != null)
							{
								var workflow = JsonUtility.FromJToken<NoteAnchorWorkflowDto>(workflowExtra);
								// These lookups read the tables created above, so they must run
								// after that create statement. The returned ids are written to the
								// note's columns below.
								var workflowTemplateIdId = SqliteNotesDataMapper.TryGetWorkflowTemplateIdId(workflow.TemplateId, true, connector);
								var workflowKeyId = SqliteNotesDataMapper.TryGetWorkflowKeyId(workflow.WorkflowKey, true, connector);

								anchor.Extra.Remove("workflow");
								// The rebuilt anchor carries only Workflow and the leftover Extra.
								// If a note has several workflow anchors, the Notes columns end up
								// holding the ids of the last one.
								newAnchors.Add(new NoteAnchorDto
								{
									Workflow = workflow,
									Extra = anchor.Extra.Count != 0 ? anchor.Extra : null,
								});
								noteChanged = true;

								connector.ExecuteNoCache(@"update Notes set AnchorWorkflowTemplateIdId = @WorkflowTemplateIdId, AnchorWorkflowKeyId = @WorkflowKeyId where NoteId = @NoteId",
									("WorkflowTemplateIdId", workflowTemplateIdId),
									("WorkflowKeyId", workflowKeyId),
									("NoteId", note.NoteId));
							}
							else
							{
								// Anchors without a workflow are added unchanged, which keeps the
								// anchors in their original order.
								newAnchors.Add(anchor);
							}
						}

						// AnchorsJson is only rewritten when at least one anchor changed. Notes
						// without workflow anchors keep their stored JSON exactly as it was.
						if (noteChanged)
						{
							var anchorsJson = JsonUtility.ToJson(newAnchors);
							connector.ExecuteNoCache(@"update Notes set AnchorsJson = @AnchorsJson where NoteId = @NoteId",
								("AnchorsJson", anchorsJson),
								("NoteId", note.NoteId));
						}
					}

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 10));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 10)
			{
				using (connector.BeginTransaction())
				{
					// don't need to make any changes to the notes database for version 11

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 11));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 11)
			{
				// The text-range table is emptied and rebuilt from AnchorsJson, so every row is
				// regenerated and the new FailedUtc column stays null.
				using (connector.BeginTransaction())
				{
					// clear table and add new column
					connector.ExecuteNoCache(@"
						delete from NoteAnchorTextRanges;
						alter table NoteAnchorTextRanges add column FailedUtc text;
						");

					// Only notes that are neither deleted nor trashed get rows, and a null anchor
					// list from MapToNoteAnchors is skipped by the check below.
					foreach (var note in connector.EnumerateNoCache<NoteRecord>(@"select NoteId, AnchorsJson from Notes n where IsDeleted = 0 and IsTrashed = 0;"))
					{
						var anchors = NotesDataUtility.MapToNoteAnchors(note);
						if (anchors != null)
						{
							// AnchorIndex is the anchor's position in the full list, counting
							// anchors that have no text range, so each row points at the same
							// position in AnchorsJson.
							for (int i = 0; i < anchors.Count; i++)
							{
								var textRange = anchors[i].TextRange;
								if (textRange != null)
								{
									// A missing version is replaced by a fixed default version
									// string, a missing Offset by -1 and a missing Length by 0.
									// PastEnd is Offset plus Length: Offset 120 with Length 15
									// gives 135, and an anchor with neither gives -1.
									connector.ExecuteNoCache(@"
										insert into NoteAnchorTextRanges (ResourceVersionId, Offset, PastEnd, NoteId, AnchorIndex)
										values (@ResourceVersionId, @Offset, @PastEnd, @NoteId, @AnchorIndex);",
										("ResourceVersionId", SqliteNotesDataMapper.TryGetResourceVersionId(textRange.ResourceId, textRange.Version ?? "1970-01-01T00:00:00Z", true, connector)),
										("Offset", textRange.Offset ?? -1),
										("PastEnd", (textRange.Offset ?? -1) + (textRange.Length ?? 0)),
										("NoteId", note.NoteId),
										("AnchorIndex", i));
								}
							}
						}
					}

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 12));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 12)
			{
				using (connector.BeginTransaction())
				{
					// The default sets IsSyncing to 0 on every existing note and notebook. The two
					// new tables hold bare ids, with no key or index.
					connector.ExecuteNoCache(@"
						alter table Notes add column IsSyncing bool not null default 0;
						alter table Notebooks add column IsSyncing bool not null default 0;

						create table SyncingNotes (
							NoteId integer not null
						);

						create table SyncingNotebooks (
							NotebookId integer not null
						);
						");

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 13));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 13)
			{
				using (connector.BeginTransaction())
				{
					// NoteId is the primary key, so each note can appear in this table at most
					// once, alongside its RefCount.
					connector.ExecuteNoCache(@"
						create table NeedsAnchorUpdateNotes (
							NoteId integer primary key,
							RefCount int not null
						);");
					// Queues, each with RefCount 1, the notes that have an anchor resource but
					// either no anchor data type or a trashed state.
					connector.ExecuteNoCache(@"
						insert into NeedsAnchorUpdateNotes
						select NoteId, 1
						from Notes
						where AnchorResourceIdId is not null and (AnchorDataTypeId is null or IsTrashed = 1);");

					// Writes 15, so a version 13 database moves past the version 14 branch below,
					// which builds the same table from AnchorsNeedUpdate instead.
					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 15));

					connector.CommitTransaction();
				}

				return true;
			}

			if (databaseVersion == 14)
			{
				using (connector.BeginTransaction())
				{
					// all NeedAnchorUpdateNotes are actually in AnchorsNeedUpdate right now, so migrate those

					connector.ExecuteNoCache(@"
						create table NeedsAnchorUpdateNotes (
							NoteId integer primary key,
							RefCount int not null
						);");
					connector.ExecuteNoCache(@"
						insert into NeedsAnchorUpdateNotes
						select NoteId, 1
						from Notes
						where AnchorsNeedUpdate = 1;");

					// Clearing the flag after the copy means the old column no longer marks any
					// note as needing an update.
					connector.ExecuteNoCache(@"update Notes set AnchorsNeedUpdate = 0;");

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 15));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 15)
			{
				using (connector.BeginTransaction())
				{
					// The default fills Role with 1 on every existing row. Rows whose heading sync
					// items carry a role are overwritten in the loop below.
					connector.ExecuteNoCache(@"
						alter table Notes add column Role int not null default 1;
						alter table Notebooks add column Role int not null default 1;
						");

					// migrate roles from sync items
					foreach (var syncItemRecord in connector.EnumerateNoCache<SyncItemRecord>(@"
						select SyncItemId, Kind, NoteId, NotebookId, ExtraJson from SyncItems
						where Kind in (@NoteHeading, @NotebookHeading) and ExtraJson is not null;",
						(nameof(SyncItemKind.NoteHeading), SyncItemKind.NoteHeading),
						(nameof(SyncItemKind.NotebookHeading), SyncItemKind.NotebookHeading)))
					{
						// A role found in ExtraJson is mapped through MapRole, stored on the note
						// or notebook, and removed from the JSON. For example, an extra holding
						// role and x keeps only x, and an extra holding only role leaves ExtraJson
						// null.
						var extra = JsonUtility.FromJson<JObject>(syncItemRecord.ExtraJson);
						var roleToken = extra["role"];
						// Sync items without a role key are left untouched, including their
						// ExtraJson.
						if (roleToken != null)
						{
							extra.Remove("role");

							var role = NotesCoreUtility.MapRole(JsonUtility.FromJToken<Role>(roleToken));

							// The query only returns NoteHeading and NotebookHeading items, so
							// anything that is not a note heading is handled here as a notebook
							// heading.
							if (syncItemRecord.Kind == SyncItemKind.NoteHeading)
							{
								connector.ExecuteNoCache(@"update Notes set Role = @Role where NoteId = @NoteId;",
									("Role", role),
									("NoteId", syncItemRecord.NoteId));
							}
							else
							{
								connector.ExecuteNoCache(@"update Notebooks set Role = @Role where NotebookId = @NotebookId;",
									("Role", role),
									("NotebookId", syncItemRecord.NotebookId));
							}

							connector.ExecuteNoCache(@"update SyncItems set ExtraJson = @ExtraJson where SyncItemId = @SyncItemId",
								("SyncItemId", syncItemRecord.SyncItemId),
								("ExtraJson", extra.Count == 0 ? null : JsonUtility.ToJson(extra)));
						}
					}

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 16));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 16)
			{
				using (connector.BeginTransaction())
				{
					// Rebuilds NoteTags as a new table with two not-null columns and copies the
					// rows sorted by NoteId and TagId. The old table is dropped before the rename
					// to free its name, and the index is then created on the renamed table.
					connector.ExecuteNoCache(@"
						create table NoteTags_New (
							NoteId integer not null,
							TagId int not null
						);
						insert into NoteTags_New select NoteId, TagId from NoteTags order by NoteId, TagId;
						drop table NoteTags;
						alter table NoteTags_New rename to NoteTags;
						create index NoteTags_NoteId_TagId on NoteTags(NoteId, TagId);
						");

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 17));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 17)
			{
				using (connector.BeginTransaction())
				{
					// Sets Kind to 0 on any note that still holds null.
					connector.ExecuteNoCache(@"update Notes set Kind = 0 where Kind is null;");

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 18));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 18)
			{
				using (connector.BeginTransaction())
				{
					// The outer join leaves SyncItemId null for notes that have no sync item, so
					// the loop only sees those notes.
					foreach (var (noteId, externalId) in connector.EnumerateNoCache<(long NoteId, string ExternalId)>(@"
						select n.NoteId, n.ExternalId from Notes n
						left outer join SyncItems s on n.NoteId = s.NoteId
						where s.SyncItemId is null;"))
					{
						// A note without sync items is deleted only when another note shares its
						// ExternalId. The count is queried again for each row, so deletions made
						// earlier in this loop lower it. A note without sync items and without a
						// duplicate is kept.
						if (connector.QueryFirstNoCache<long>(@"select count(*) from Notes where ExternalId = @ExternalId;",
							("ExternalId", externalId)) > 1)
						{
							connector.ExecuteNoCache(@"delete from Notes where NoteId = @NoteId;",
								("NoteId", noteId));
						}
					}

					// Applies the same rule to notebooks: a notebook without sync items is removed
					// only while another notebook still shares its ExternalId.
					foreach (var (notebookId, externalId) in connector.EnumerateNoCache<(long NotebookId, string ExternalId)>(@"
						select nb.NotebookId, nb.ExternalId from Notebooks nb
						left outer join SyncItems s on nb.NotebookId = s.NotebookId
						where s.SyncItemId is null;"))
					{
						if (connector.QueryFirstNoCache<long>(@"select count(*) from Notebooks where ExternalId = @ExternalId;",
							("ExternalId", externalId)) > 1)
						{
							connector.ExecuteNoCache(@"delete from Notebooks where NotebookId = @NotebookId;",
								("NotebookId", notebookId));
						}
					}

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 19));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 19)
			{
				// Only the version changes here, and it is written without opening a transaction.
				connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 20));
				return true;
			}

			if (databaseVersion == 20)
			{
				using (connector.BeginTransaction())
				{
					// Existing ranges get a WordNumberCount of -1 from the default, and their
					// WordNumbers blob starts null.
					connector.ExecuteNoCache(@"
						alter table NoteAnchorTextRanges add column WordNumberCount int not null default -1;
						alter table NoteAnchorTextRanges add column WordNumbers blob;
					");

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 21));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 21)
			{
				using (connector.BeginTransaction())
				{
					// Builds the in list from the listed affected resource ids, each passed
					// through EscapeSqlString and joined with commas. Distinct makes each affected
					// NoteId come back once.
					foreach (var noteId in connector.QueryNoCache<long>($@"
						select distinct tr.NoteId from NoteAnchorTextRanges tr
						inner join ResourceVersions rv on tr.ResourceVersionId = rv.ResourceVersionId
						where rv.ResourceId in ({string.Join(", ", Core.Bugs.BadTextRangeUpgradeBug.AffectedResourceIds20190114.Select(EscapeSqlString))});"))
					{
						// The insert or ignore creates a row with RefCount 0 only when the note is
						// not yet queued, and the update then adds one. A new note ends with 1; a
						// note already queued with 1 ends with 2.
						connector.ExecuteNoCache(@"
							insert or ignore into NeedsAnchorUpdateNotes (NoteId, RefCount) values (@NoteId, 0);
							update NeedsAnchorUpdateNotes set RefCount = RefCount + 1 where NoteId = @NoteId;
							",
							("NoteId", noteId));
					}

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 22));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 22)
			{
				// Like the version 23 step, this one only advances the version and leaves all
				// notes data as it is.
				using (connector.BeginTransaction())
				{
					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 23));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 23)
			{
				using (connector.BeginTransaction())
				{
					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 24));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 24)
			{
				using (connector.BeginTransaction())
				{
					// Creates a one-column table and seeds it with exactly one row.
					connector.ExecuteNoCache(@"
						create table BibleDataTypeInfo (
							BibleDataTypeNames text not null
						);

						insert into BibleDataTypeInfo (BibleDataTypeNames) values ('');
						");

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 25));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 25)
			{
				using (connector.BeginTransaction())
				{
					// Recomputes folded content for each note with rich text and writes only when
					// the result differs from the stored value, so unchanged notes get no update.
					foreach (var note in connector.EnumerateNoCache<NoteRecord>("select NoteId, ContentRichText, FoldedContent from Notes where ContentRichText is not null;"))
					{
						var foldedContent = NotesCoreUtility.GetFoldedContentAsync(note.ContentRichText, digitalLibraryService, null, CancellationToken.None).GetAwaiter().GetResult();
						if (foldedContent != note.FoldedContent)
						{
							connector.ExecuteNoCache(@"update Notes set FoldedContent = @FoldedContent where NoteId = @NoteId;",
								("FoldedContent", foldedContent), ("NoteId", note.NoteId));
						}
					}

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 26));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 26)
			{
				using (connector.BeginTransaction())
				{
					// Adds an index in (TagId, NoteId) order next to the existing (NoteId, TagId)
					// index built in the version 16 step.
					connector.ExecuteNoCache(@"create index NoteTags_TagId_NoteId on NoteTags(TagId, NoteId);");

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 27));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 27)
			{
				using (connector.BeginTransaction())
				{
					connector.ExecuteNoCache(@"alter table NoteAnchorTextRanges add column ResourceIdId int;");

					// Adds a ResourceIds row for each resource that a text range refers to but
					// that has no row yet. The outer join with the null check picks only missing
					// ids, and distinct stops an id from being inserted twice.
					connector.ExecuteNoCache(@"
						insert into ResourceIds (ResourceId)
						select distinct rv.ResourceId
						from NoteAnchorTextRanges tr
						inner join ResourceVersions rv on tr.ResourceVersionId = rv.ResourceVersionId
						left outer join ResourceIds ri on rv.ResourceId = ri.ResourceId
						where ri.ResourceIdId is null;");

					// Runs after the insert, so every range whose ResourceVersions row exists
					// finds an id. A range whose version row is missing gets null from the
					// subquery.
					connector.ExecuteNoCache(@"
						update NoteAnchorTextRanges set ResourceIdId = (
							select ri.ResourceIdId
							from ResourceIds ri
							inner join ResourceVersions rv on rv.ResourceId = ri.ResourceId
							where rv.ResourceVersionId = NoteAnchorTextRanges.ResourceVersionId);
						");

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 28));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 28)
			{
				using (connector.BeginTransaction())
				{
					// After creating the facet references table, NeedsAnchorUpdateNotes is cleared
					// and refilled with every note at RefCount 1, whatever its earlier state was.
					connector.ExecuteNoCache(@"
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

						delete from NeedsAnchorUpdateNotes;
						insert into NeedsAnchorUpdateNotes select NoteId, 1 from Notes;
						");

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 29));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 29)
			{
				using (connector.BeginTransaction())
				{
					// Follows the same pattern as the workflow step: guide data in an anchor's
					// Extra moves to the typed Guide property, and its section id goes into
					// AnchorGuideSectionId.
					connector.ExecuteNoCache(@"
						alter table Notes add column AnchorGuideSectionId int;
						create table GuideSections (
							GuideSectionId integer primary key autoincrement,
							GuideSection text not null
						);
						create unique index GuideSections_GuideSection on GuideSections(GuideSection);
						");

					foreach (var note in connector.EnumerateNoCache<NoteRecord>(@"select AnchorsJson, NoteId from Notes where AnchorsJson is not null;"))
					{
						var reanchors = NotesDataUtility.MapToNoteAnchors(note);
						var newAnchors = new List<NoteAnchorDto>();
						var noteChanged = false;
						foreach (var anchor in reanchors)
						{
							var guideExtra = anchor.Extra?["guide"];
							if (guideExtra != null)
							{
								var guide = JsonUtility.FromJToken<NoteAnchorGuideDto>(guideExtra);
								var guideSectionId = SqliteNotesDataMapper.TryGetGuideSectionId(guide.Section, true, connector);

								anchor.Extra.Remove("guide");
								newAnchors.Add(new NoteAnchorDto
								{
									Guide = guide,
									Extra = anchor.Extra.Count != 0 ? anchor.Extra : null,
								});
								noteChanged = true;

								// If a note has several guide anchors, the column ends up holding
								// the section id of the last one.
								connector.ExecuteNoCache(@"update Notes set AnchorGuideSectionId = @GuideSectionId where NoteId = @NoteId",
									("GuideSectionId", guideSectionId),
									("NoteId", note.NoteId));
							}
							else
							{
								newAnchors.Add(anchor);
							}
						}

						if (noteChanged)
						{
							var anchorsJson = JsonUtility.ToJson(newAnchors);
							connector.ExecuteNoCache(@"update Notes set AnchorsJson = @AnchorsJson where NoteId = @NoteId",
								("AnchorsJson", anchorsJson),
								("NoteId", note.NoteId));
						}
					}

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 30));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 30)
			{
				using (connector.BeginTransaction())
				{
					// Pairs each NoteStyle sync item that has extra JSON with its note and the
					// note's current indicator name. Notes with no matching indicator row drop out
					// of the inner join.
					foreach (var (noteId, noteIndicatorName, syncItemId, extra) in connector.EnumerateNoCache<(long, string, long, string)>(@"
						select note.NoteId, noteIndicator.Name, syncItem.SyncItemId, syncItem.ExtraJson
						from SyncItems syncItem
						inner join Notes note on note.NoteId = syncItem.NoteId
						inner join NoteIndicators noteIndicator on noteIndicator.NoteIndicatorId = note.NoteIndicatorId
						where syncItem.Kind = @NoteStyle and syncItem.ExtraJson is not null;", ("NoteStyle", SyncItemKind.NoteStyle)))
					{
						var extraJson = JsonUtility.FromJson<JObject>(extra);
						var indicatorToken = extraJson["indicator"];
						if (indicatorToken != null)
						{
							// The indicator is parsed and turned back into its string name, then
							// removed from the extra JSON whether or not the note itself changes.
							var indicatorString = ServiceJsonUtility.FromJToken<NoteIndicator>(indicatorToken).ToString();
							extraJson.Remove("indicator");

							// The note's indicator is replaced only while it holds the fallback
							// name; any other indicator stays as it is.
							if (noteIndicatorName == NotesApiUtility.NoteIndicatorFallback.ToString())
							{
								// Finds the indicator row by name. When none exists, it inserts
								// one and reads the new id with last_insert_rowid.
								var noteIndicatorId = (int?) connector.QueryFirstOrDefault<long?>(@"select NoteIndicatorId from NoteIndicators where Name = @Name;",
									("Name", indicatorString));

								if (noteIndicatorId == null)
								{
									noteIndicatorId = (int) connector.QueryFirstNoCache<long>(@"insert into NoteIndicators (Name) values (@Name); select last_insert_rowid();",
										("Name", indicatorString));
								}

								connector.ExecuteNoCache(@"update Notes set NoteIndicatorId = @NoteIndicatorId where NoteId = @NoteId;",
									("NoteIndicatorId", noteIndicatorId), ("NoteId", noteId));
							}

							connector.ExecuteNoCache(@"update SyncItems set ExtraJson = @ExtraJson where SyncItemId = @SyncItemId",
								("SyncItemId", syncItemId),
								("ExtraJson", extraJson.Count == 0 ? null : JsonUtility.ToJson(extraJson)));
						}
					}

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 31));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 31)
			{
				using (connector.BeginTransaction())
				{
					// Applies the same extraction to NoteHeading sync items, this time for an
					// isResponseNoteKind flag.
					foreach (var (noteId, noteKind, syncItemId, extra) in connector.EnumerateNoCache<(long, int, long, string)>(@"
						select note.NoteId, note.Kind, syncItem.SyncItemId, syncItem.ExtraJson
						from SyncItems syncItem
						inner join Notes note on note.NoteId = syncItem.NoteId
						where syncItem.Kind = @NoteHeading and syncItem.ExtraJson is not null;", ("NoteHeading", SyncItemKind.NoteHeading)))
					{
						var extraJson = JsonUtility.FromJson<JObject>(extra);
						var isResponseNoteKindToken = extraJson["isResponseNoteKind"];
						// Only a true flag is migrated. A false flag stays in ExtraJson.
						if (isResponseNoteKindToken != null && (bool) isResponseNoteKindToken)
						{
							extraJson.Remove("isResponseNoteKind");

							// The note becomes a Response kind only when its Kind equals the
							// mapped fallback kind, so a note that already has another kind keeps
							// it.
							if (noteKind == (int) NotesApiUtility.MapNoteKind(NotesApiUtility.NoteKindFallback))
							{
								connector.ExecuteNoCache(@"update Notes set Kind = @NoteKindId where NoteId = @NoteId;",
									("NoteKindId", NoteKindId.Response), ("NoteId", noteId));
							}

							connector.ExecuteNoCache(@"update SyncItems set ExtraJson = @ExtraJson where SyncItemId = @SyncItemId",
								("SyncItemId", syncItemId),
								("ExtraJson", extraJson.Count == 0 ? null : JsonUtility.ToJson(extraJson)));
						}
					}

					// The InputIds lookup table must exist before the anchor loop below, which
					// adds rows to it through TryGetInputIdId.
					connector.ExecuteNoCache(@"
						alter table Notes add column AnchorInputIdId int;
						create table InputIds (
							InputIdId integer primary key autoincrement,
							InputId text not null
						);
						create unique index InputIds_InputId on InputIds(InputId);
						");

					foreach (var note in connector.EnumerateNoCache<NoteRecord>(@"select AnchorsJson, NoteId from Notes where AnchorsJson is not null;"))
					{
						var reanchors = NotesDataUtility.MapToNoteAnchors(note);
						var newAnchors = new List<NoteAnchorDto>();
						var noteChanged = false;
						foreach (var anchor in reanchors)
						{
							var inputIdExtra = anchor.Extra?["inputId"];
							// An inputId in Extra is moved only when the anchor has a text range,
							// because the id is stored on the rebuilt range. Any other anchor is
							// kept unchanged.
							if (inputIdExtra != null && anchor.TextRange != null)
							{
								string inputId = (string) inputIdExtra;

								var inputIdId = SqliteNotesDataMapper.TryGetInputIdId(inputId, true, connector);

								anchor.Extra.Remove("inputId");
								var textRange = anchor.TextRange;
								// Copies each field of the old range into a new one that also
								// carries InputId. The rebuilt anchor holds only this range and
								// the leftover Extra.
								var newTextRange = new NoteAnchorTextRangeDto
								{
									ResourceId = textRange.ResourceId,
									Version = textRange.Version,
									Offset = textRange.Offset,
									Length = textRange.Length,
									Saved = textRange.Saved,
									InputId = inputId,
								};

								newAnchors.Add(new NoteAnchorDto
								{
									TextRange = newTextRange,
									Extra = anchor.Extra.Count != 0 ? anchor.Extra : null,
								});
								noteChanged = true;

								// As in the other anchor steps, a note with several matching
								// anchors ends with the id of the last one.
								connector.ExecuteNoCache(@"update Notes set AnchorInputIdId = @InputIdId where NoteId = @NoteId",
									("InputIdId", inputIdId),
									("NoteId", note.NoteId));
							}
							else
							{
								newAnchors.Add(anchor);
							}
						}

						if (noteChanged)
						{
							var anchorsJson = JsonUtility.ToJson(newAnchors);
							connector.ExecuteNoCache(@"update Notes set AnchorsJson = @AnchorsJson where NoteId = @NoteId",
								("AnchorsJson", anchorsJson),
								("NoteId", note.NoteId));
						}
					}

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 32));

					connector.CommitTransaction();
				}
				return true;
			}

			if (databaseVersion == 32)
			{
				using (connector.BeginTransaction())
				{
					// Replaces the NoteId-only index on text ranges with a composite (NoteId,
					// ResourceIdId) index over the column added in the version 27 step.
					connector.ExecuteNoCache(@"
						drop index NoteAnchorTextRanges_NoteId;
						create index NoteAnchorTextRanges_NoteId_ResourceIdId on NoteAnchorTextRanges(NoteId, ResourceIdId);
						");

					connector.ExecuteNoCache(@"update Info set Version = @DatabaseVersion;", ("DatabaseVersion", 33));

					connector.CommitTransaction();
				}
				return true;
			}

			// No step matches, which covers any version below 2 or above 32, so nothing is changed
			// and false is returned.
			return false;
		}
	}
}
