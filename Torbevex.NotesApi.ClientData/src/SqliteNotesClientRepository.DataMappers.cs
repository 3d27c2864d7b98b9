/*
 * Maps note-related names and keys to the numeric ids stored in SQLite lookup tables, and wraps
 * one unit of work over a connector and transaction. SqliteNotesDataMapper queries tables such as
 * NoteColors or WorkflowKeys and, where allowed, inserts a missing value and returns
 * last_insert_rowid(). CachedNotesDataMapper sits in front of any INotesDataMapper and keeps
 * results in a NotesDataMapperCache of concurrent dictionaries. The unit of work reads note ranks,
 * commits through FinishAsync, and on Dispose releases its transaction, its connector and the
 * per-note change trackers it created on demand.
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

namespace Torbevex.NotesApi.ClientData
{
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository<SyncItemDto>, IFacilitySyncClientRepository2<SyncItemDto>, IFacilitySyncClientRepository3<SyncItemDto>, INotesCommonRepository, IDisposable
	{
		private sealed partial class SqliteUnitOfWork : INotesCommonUnitOfWork
		{
			/// <summary>
			/// Reads every note of the notebook that is not deleted and has IsTrashed 0 or 1, then
			/// sorts by Rank in memory. OrderBy is stable, so notes with equal ranks keep the order
			/// the rows came back in. The method awaits nothing, so the query runs synchronously
			/// and the task is already complete when it is returned. An unknown notebook id gives
			/// an empty list.
			/// </summary>
			public async Task<List<(long NoteId, long Rank)>> GetNotebookNoteRanksAsync(string notebookId, CancellationToken cancellationToken)
			{
				return m_connector.Enumerate<(long NoteId, long Rank)>(@"
					select NoteId, Rank
					from Notes
					where NotebookExternalId = @NotebookExternalId and IsDeleted = 0 and IsTrashed in (0, 1);",
					new (string, object)[] { ("NotebookExternalId", notebookId) })
					.OrderBy(x => x.Rank)
					.ToList();
			}

			/// <summary>
			/// Commits the transaction held by the connector. Until this runs, writes made through
			/// this unit of work are not committed, and Dispose does not commit on its own.
			/// </summary>
			public async Task FinishAsync(CancellationToken cancellationToken)
			{
				m_connector.CommitTransaction();
			}

			public void Dispose()
			{
				// Disposes the transaction first, then the connector it runs on, then each change
				// tracker handed out by GetLocalChangeTrackerForNote, since this unit of work owns
				// them.
				m_transaction.Dispose();
				m_connector.Dispose();
				foreach (var tracker in m_trackers)
					tracker.Dispose();
			}

			/// <summary>
			/// Private, so instances are created from inside the repository class. The tracker list
			/// starts empty and gains one entry per note id through GetLocalChangeTrackerForNote.
			/// </summary>
			private SqliteUnitOfWork(SqliteNotesClientRepository repository, DbConnector connector, IDisposable transaction, ChangeTracker tracker)
			{
				m_repository = repository;
				m_transaction = transaction;
				m_connector = connector;
				m_trackers = new List<ChangeTracker>();
			}

			/// <summary>
			/// Returns the single tracker this unit of work keeps for a note. The repository
			/// creates it the first time that note id is asked for, and a second call with the same
			/// id returns the same instance. The lookup is a linear scan, so its cost grows with
			/// the number of notes touched.
			/// </summary>
			private ChangeTracker GetLocalChangeTrackerForNote(string noteId)
			{
				var tracker = m_trackers.FirstOrDefault(x => x.NoteId == noteId);
				if (tracker == null)
				{
					tracker = m_repository.CreateLocalChangeTracker();
					tracker.NoteId = noteId;
					m_trackers.Add(tracker);
				}
				return tracker;
			}
		}

		/// <summary>
		/// Shared storage for CachedNotesDataMapper. Each lookup kind has a name-to-id dictionary
		/// and, for most kinds, an id-to-name one too. ResourceVersionIds is keyed by the pair of
		/// resource id and version. Nothing in this class removes entries, so a cache keeps growing
		/// for as long as something holds it.
		/// </summary>
		private sealed class NotesDataMapperCache
		{
			public readonly ConcurrentDictionary<int, string> NoteIndicatorNames = new ConcurrentDictionary<int, string>();
			public readonly ConcurrentDictionary<string, int> NoteIndicatorIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<int, string> NoteColorNames = new ConcurrentDictionary<int, string>();
			public readonly ConcurrentDictionary<string, int> NoteColorIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<int, string> NoteStyleNames = new ConcurrentDictionary<int, string>();
			public readonly ConcurrentDictionary<string, int> NoteStyleIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<(string ResourceId, string ResourceVersion), long> ResourceVersionIds = new ConcurrentDictionary<(string, string), long>();
			public readonly ConcurrentDictionary<int, string> DataTypeNames = new ConcurrentDictionary<int, string>();
			public readonly ConcurrentDictionary<string, int> DataTypeIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<int, string> LanguageNames = new ConcurrentDictionary<int, string>();
			public readonly ConcurrentDictionary<string, int> LanguageIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<int, string> ResourceIds = new ConcurrentDictionary<int, string>();
			public readonly ConcurrentDictionary<string, int> ResourceIdIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<string, int> WorkflowTemplateIdIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<string, int> WorkflowKeyIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<int, string> GuideSections = new ConcurrentDictionary<int, string>();
			public readonly ConcurrentDictionary<string, int> GuideSectionIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<int, string> InputIds = new ConcurrentDictionary<int, string>();
			public readonly ConcurrentDictionary<string, int> InputIdIds = new ConcurrentDictionary<string, int>();
			public readonly ConcurrentDictionary<string, int> TagIds = new ConcurrentDictionary<string, int>();
			/// <summary>
			/// Maps each string to whatever the inner mapper's GetCachedString returns for it.
			/// Later calls with an equal string then get that same stored result.
			/// </summary>
			public readonly ConcurrentDictionary<string, string> CachedStrings = new ConcurrentDictionary<string, string>();
		}

		/// <summary>
		/// Decorator over another INotesDataMapper that answers from NotesDataMapperCache when it
		/// can and calls the inner mapper only on a miss. The cache is passed in, so several
		/// instances can share one.
		/// </summary>
		private sealed class CachedNotesDataMapper : INotesDataMapper
		{
			public CachedNotesDataMapper(INotesDataMapper inner, NotesDataMapperCache cache)
			{
				m_inner = inner;
				m_cache = cache;
			}

			/// <summary>
			/// GetOrAdd calls the inner mapper only when the id is absent. Under concurrent callers
			/// the factory may run more than once for the same key, but only one result is stored
			/// and every caller sees that one. Every plain Get method in this class uses this
			/// pattern.
			/// </summary>
			public string GetNoteIndicatorName(int id) => m_cache.NoteIndicatorNames.GetOrAdd(id, m_inner.GetNoteIndicatorName);

			public int GetNoteIndicatorId(string name) => m_cache.NoteIndicatorIds.GetOrAdd(name, m_inner.GetNoteIndicatorId);

			public string GetNoteColorName(int id) => m_cache.NoteColorNames.GetOrAdd(id, m_inner.GetNoteColorName);

			public int GetNoteColorId(string name) => m_cache.NoteColorIds.GetOrAdd(name, m_inner.GetNoteColorId);

			public string GetNoteStyleName(int id) => m_cache.NoteStyleNames.GetOrAdd(id, m_inner.GetNoteStyleName);

			public int GetNoteStyleId(string name) => m_cache.NoteStyleIds.GetOrAdd(name, m_inner.GetNoteStyleId);

			/// <summary>
			/// Unlike the Get methods, the Try methods cache only non-null results. For example, a
			/// first call on an unknown pair with createIfMissing false returns null and stores
			/// nothing. A later call with createIfMissing true still reaches the inner mapper,
			/// which inserts the row, and that id is then cached. A cache hit returns without
			/// looking at createIfMissing.
			/// </summary>
			public long? TryGetResourceVersionId(string resourceId, string resourceVersion, bool createIfMissing)
			{
				if (m_cache.ResourceVersionIds.TryGetValue((resourceId, resourceVersion), out var id))
					return id;
				var value = m_inner.TryGetResourceVersionId(resourceId, resourceVersion, createIfMissing);
				// TryAdd keeps whichever value was stored first, possibly by another thread. This
				// call still returns the value it got from the inner mapper.
				if (value != null)
					m_cache.ResourceVersionIds.TryAdd((resourceId, resourceVersion), value.Value);
				return value;
			}

			/// <summary>
			/// Uses the same check, then call inner, then store-if-non-null pattern as
			/// TryGetResourceVersionId, keyed by name. The remaining Try methods below follow it
			/// too.
			/// </summary>
			public int? TryGetDataTypeId(string dataTypeName, bool createIfMissing)
			{
				if (m_cache.DataTypeIds.TryGetValue(dataTypeName, out var id))
					return id;
				var value = m_inner.TryGetDataTypeId(dataTypeName, createIfMissing);
				if (value != null)
					m_cache.DataTypeIds.TryAdd(dataTypeName, value.Value);
				return value;
			}

			public int? TryGetLanguageId(string languageName, bool createIfMissing)
			{
				if (m_cache.LanguageIds.TryGetValue(languageName, out var id))
					return id;
				var value = m_inner.TryGetLanguageId(languageName, createIfMissing);
				if (value != null)
					m_cache.LanguageIds.TryAdd(languageName, value.Value);
				return value;
			}

			public int? TryGetResourceIdId(string resourceId, bool createIfMissing)
			{
				if (m_cache.ResourceIdIds.TryGetValue(resourceId, out var id))
					return id;
				var value = m_inner.TryGetResourceIdId(resourceId, createIfMissing);
				if (value != null)
					m_cache.ResourceIdIds.TryAdd(resourceId, value.Value);
				return value;
			}

			public int? TryGetWorkflowTemplateIdId(string templateId, bool createIfMissing)
			{
				if (m_cache.WorkflowTemplateIdIds.TryGetValue(templateId, out var id))
					return id;
				var value = m_inner.TryGetWorkflowTemplateIdId(templateId, createIfMissing);
				if (value != null)
					m_cache.WorkflowTemplateIdIds.TryAdd(templateId, value.Value);
				return value;
			}

			public int? TryGetWorkflowKeyId(string key, bool createIfMissing)
			{
				if (m_cache.WorkflowKeyIds.TryGetValue(key, out var id))
					return id;
				var value = m_inner.TryGetWorkflowKeyId(key, createIfMissing);
				if (value != null)
					m_cache.WorkflowKeyIds.TryAdd(key, value.Value);
				return value;
			}

			public int? TryGetGuideSectionId(string key, bool createIfMissing)
			{
				if (m_cache.GuideSectionIds.TryGetValue(key, out var id))
					return id;
				var value = m_inner.TryGetGuideSectionId(key, createIfMissing);
				if (value != null)
					m_cache.GuideSectionIds.TryAdd(key, value.Value);
				return value;
			}

			public int? TryGetInputIdId(string key, bool createIfMissing)
			{
				if (m_cache.InputIdIds.TryGetValue(key, out var id))
					return id;
				var value = m_inner.TryGetInputIdId(key, createIfMissing);
				if (value != null)
					m_cache.InputIdIds.TryAdd(key, value.Value);
				return value;
			}

			public int? TryGetTagId(string tagText, bool createIfMissing)
			{
				if (m_cache.TagIds.TryGetValue(tagText, out var id))
					return id;
				var value = m_inner.TryGetTagId(tagText, createIfMissing);
				if (value != null)
					m_cache.TagIds.TryAdd(tagText, value.Value);
				return value;
			}

			/// <summary>
			/// The id-to-name lookups cache whatever the inner mapper returns for an id, because
			/// GetOrAdd stores the factory's result as is.
			/// </summary>
			public string GetDataTypeName(int id) => m_cache.DataTypeNames.GetOrAdd(id, m_inner.GetDataTypeName);

			public string GetLanguageName(int id) => m_cache.LanguageNames.GetOrAdd(id, m_inner.GetLanguageName);

			public string GetResourceId(int id) => m_cache.ResourceIds.GetOrAdd(id, m_inner.GetResourceId);

			public string GetGuideSection(int id) => m_cache.GuideSections.GetOrAdd(id, m_inner.GetGuideSection);

			public string GetCachedString(string value) => m_cache.CachedStrings.GetOrAdd(value, m_inner.GetCachedString);

			readonly INotesDataMapper m_inner;
			readonly NotesDataMapperCache m_cache;
		}

		private sealed partial class SqliteNotesDataMapper : INotesDataMapper
		{
			/// <summary>
			/// Works directly on the given connector and, through its Transaction property, joins
			/// any transaction already open on it.
			/// </summary>
			public SqliteNotesDataMapper(DbConnector connector)
			{
				m_connector = connector;
			}

			/// <summary>
			/// Reads the name for an id. Unlike the Try methods, this method has no null path for
			/// an id that has no row.
			/// </summary>
			public string GetNoteIndicatorName(int id)
			{
				return m_connector.QueryFirst<string>(@"select Name from NoteIndicators where NoteIndicatorId = @Id;", ("Id", id));
			}

			/// <summary>
			/// Finds the id for a name and inserts a new row when none exists, so a non-empty name
			/// always yields an id. Empty names are rejected before any database work.
			/// </summary>
			public int GetNoteIndicatorId(string name)
			{
				if (name.Length == 0)
					throw new ArgumentException("Name must not be empty.", nameof(name));

				// Opens its own transaction only when none is active on the connector, so the
				// select and the insert happen together. When a caller's transaction is already
				// open, the work joins it and committing is left to that caller. using accepts
				// null, so in the joined case nothing is disposed here.
				var beginTransaction = m_connector.Transaction == null;
				using (beginTransaction ? m_connector.BeginTransaction() : null)
				{
					var id = (int?) m_connector.QueryFirstOrDefault<long?>(@"select NoteIndicatorId from NoteIndicators where Name = @Name;", ("Name", name));
					// The name was found: the method returns inside the using, so a transaction
					// opened here is disposed without a commit. Nothing was written in this case.
					if (id != null)
						return id.Value;
					// last_insert_rowid() returns the rowid of this insert on this connection as a
					// 64-bit value, which is narrowed to int here. For example, with rowids 1 to 4
					// present, a plain rowid table usually gives the new row 5.
					id = (int) m_connector.QueryFirst<long>(@"insert into NoteIndicators (Name) values (@Name); select last_insert_rowid();", ("Name", name));
					// Commits only a transaction that this method opened itself.
					if (beginTransaction)
						m_connector.CommitTransaction();
					return id.Value;
				}
			}

			public string GetNoteColorName(int id)
			{
				return m_connector.QueryFirst<string>(@"select Name from NoteColors where NoteColorId = @Id;", ("Id", id));
			}

			/// <summary>
			/// Same find-or-insert pattern as GetNoteIndicatorId, against NoteColors, with the same
			/// rejection of empty names.
			/// </summary>
			public int GetNoteColorId(string name)
			{
				if (name.Length == 0)
					throw new ArgumentException("Name must not be empty.", nameof(name));

				var beginTransaction = m_connector.Transaction == null;
				using (beginTransaction ? m_connector.BeginTransaction() : null)
				{
					var id = (int?) m_connector.QueryFirstOrDefault<long?>(@"select NoteColorId from NoteColors where Name = @Name;", ("Name", name));
					if (id != null)
						return id.Value;
					id = (int) m_connector.QueryFirst<long>(@"insert into NoteColors (Name) values (@Name); select last_insert_rowid();", ("Name", name));
					if (beginTransaction)
						m_connector.CommitTransaction();
					return id.Value;
				}
			}

			public string GetNoteStyleName(int id)
			{
				return m_connector.QueryFirst<string>(@"select Name from NoteStyles where NoteStyleId = @Id;", ("Id", id));
			}

			/// <summary>
			/// Same find-or-insert pattern as GetNoteIndicatorId, against NoteStyles.
			/// </summary>
			public int GetNoteStyleId(string name)
			{
				if (name.Length == 0)
					throw new ArgumentException("Name must not be empty.", nameof(name));

				var beginTransaction = m_connector.Transaction == null;
				using (beginTransaction ? m_connector.BeginTransaction() : null)
				{
					var id = (int?) m_connector.QueryFirstOrDefault<long?>(@"select NoteStyleId from NoteStyles where Name = @Name;", ("Name", name));
					if (id != null)
						return id.Value;
					id = (int) m_connector.QueryFirst<long>(@"insert into NoteStyles (Name) values (@Name); select last_insert_rowid();", ("Name", name));
					if (beginTransaction)
						m_connector.CommitTransaction();
					return id.Value;
				}
			}

			public long? TryGetResourceVersionId(string resourceId, string resourceVersion, bool createIfMissing)
			{
				return TryGetResourceVersionId(resourceId, resourceVersion, createIfMissing, m_connector);
			}

			/// <summary>
			/// Static so that code holding a different DbConnector can do the same lookup; the
			/// instance overload above passes m_connector. With createIfMissing false, a missing
			/// pair returns null and nothing is written. With true, a missing pair is inserted and
			/// its new id is returned. Empty strings are not rejected here.
			/// </summary>
			public static long? TryGetResourceVersionId(string resourceId, string resourceVersion, bool createIfMissing, DbConnector connector)
			{
				// Only a possible insert needs a transaction of its own. A read-only call runs
				// outside any transaction or inside the caller's.
				var beginTransaction = createIfMissing && connector.Transaction == null;
				using (beginTransaction ? connector.BeginTransaction() : null)
				{
					var id = connector.QueryFirstOrDefault<long?>(@"select ResourceVersionId from ResourceVersions where ResourceId = @ResourceId and Version = @Version;", ("ResourceId", resourceId), ("Version", resourceVersion));
					if (createIfMissing && id == null)
						id = connector.QueryFirst<long>(@"insert into ResourceVersions (ResourceId, Version) values (@ResourceId, @Version); select last_insert_rowid();", ("ResourceId", resourceId), ("Version", resourceVersion));
					if (beginTransaction)
						connector.CommitTransaction();
					return id;
				}
			}

			/// <summary>
			/// Same shape as the resource-version lookup, but keyed by name in DataTypes. The long
			/// id is narrowed to int? on return, and null passes through unchanged.
			/// </summary>
			public int? TryGetDataTypeId(string dataTypeName, bool createIfMissing)
			{
				var beginTransaction = createIfMissing && m_connector.Transaction == null;
				using (beginTransaction ? m_connector.BeginTransaction() : null)
				{
					var id = m_connector.QueryFirstOrDefault<long?>(@"select DataTypeId from DataTypes where Name = @Name;", ("Name", dataTypeName));
					if (createIfMissing && id == null)
						id = m_connector.QueryFirst<long>(@"insert into DataTypes (Name) values (@Name); select last_insert_rowid();", ("Name", dataTypeName));
					if (beginTransaction)
						m_connector.CommitTransaction();
					return (int?) id;
				}
			}

			/// <summary>
			/// Same shape as TryGetDataTypeId, against the Languages table.
			/// </summary>
			public int? TryGetLanguageId(string languageName, bool createIfMissing)
			{
				var beginTransaction = createIfMissing && m_connector.Transaction == null;
				using (beginTransaction ? m_connector.BeginTransaction() : null)
				{
					var id = m_connector.QueryFirstOrDefault<long?>(@"select LanguageId from Languages where Name = @Name;", ("Name", languageName));
					if (createIfMissing && id == null)
						id = m_connector.QueryFirst<long>(@"insert into Languages (Name) values (@Name); select last_insert_rowid();", ("Name", languageName));
					if (beginTransaction)
						m_connector.CommitTransaction();
					return (int?) id;
				}
			}

			/// <summary>
			/// Same shape again, keyed by the ResourceId string in ResourceIds and returning that
			/// table's own integer id.
			/// </summary>
			public int? TryGetResourceIdId(string resourceId, bool createIfMissing)
			{
				var beginTransaction = createIfMissing && m_connector.Transaction == null;
				using (beginTransaction ? m_connector.BeginTransaction() : null)
				{
					var id = m_connector.QueryFirstOrDefault<long?>(@"select ResourceIdId from ResourceIds where ResourceId = @ResourceId;", ("ResourceId", resourceId));
					if (createIfMissing && id == null)
						id = m_connector.QueryFirst<long>(@"insert into ResourceIds (ResourceId) values (@ResourceId); select last_insert_rowid();", ("ResourceId", resourceId));
					if (beginTransaction)
						m_connector.CommitTransaction();
					return (int?) id;
				}
			}

			public int? TryGetWorkflowTemplateIdId(string templateId, bool createIfMissing)
			{
				return TryGetWorkflowTemplateIdId(templateId, createIfMissing, m_connector);
			}

			/// <summary>
			/// Static form that can be used with any connector, like the resource-version lookup;
			/// the instance overload above passes m_connector. The WorkflowKey, GuideSection and
			/// InputId lookups below follow the same shape over their own tables.
			/// </summary>
			public static int? TryGetWorkflowTemplateIdId(string templateId, bool createIfMissing, DbConnector connector)
			{
				var beginTransaction = createIfMissing && connector.Transaction == null;
				using (beginTransaction ? connector.BeginTransaction() : null)
				{
					var id = connector.QueryFirstOrDefault<long?>(@"select WorkflowTemplateIdId from WorkflowTemplateIds where WorkflowTemplateId = @WorkflowTemplateId;", ("WorkflowTemplateId", templateId));
					if (createIfMissing && id == null)
						id = connector.QueryFirst<long>(@"insert into WorkflowTemplateIds (WorkflowTemplateId) values (@WorkflowTemplateId); select last_insert_rowid();", ("WorkflowTemplateId", templateId));
					if (beginTransaction)
						connector.CommitTransaction();
					return (int?) id;
				}
			}

			public int? TryGetWorkflowKeyId(string key, bool createIfMissing)
			{
				return TryGetWorkflowKeyId(key, createIfMissing, m_connector);
			}

			/// <summary>
			/// Finds or optionally inserts a row in WorkflowKeys. A transaction is opened only when
			/// inserting and none is active.
			/// </summary>
			public static int? TryGetWorkflowKeyId(string key, bool createIfMissing, DbConnector connector)
			{
				var beginTransaction = createIfMissing && connector.Transaction == null;
				using (beginTransaction ? connector.BeginTransaction() : null)
				{
					var id = connector.QueryFirstOrDefault<long?>(@"select WorkflowKeyId from WorkflowKeys where WorkflowKey = @WorkflowKey;", ("WorkflowKey", key));
					if (createIfMissing && id == null)
						id = connector.QueryFirst<long>(@"insert into WorkflowKeys (WorkflowKey) values (@WorkflowKey); select last_insert_rowid();", ("WorkflowKey", key));
					if (beginTransaction)
						connector.CommitTransaction();
					return (int?) id;
				}
			}

			public int? TryGetGuideSectionId(string key, bool createIfMissing)
			{
				return TryGetGuideSectionId(key, createIfMissing, m_connector);
			}

			/// <summary>
			/// Finds or optionally inserts a row in GuideSections, keyed by the section text.
			/// </summary>
			public static int? TryGetGuideSectionId(string key, bool createIfMissing, DbConnector connector)
			{
				var beginTransaction = createIfMissing && connector.Transaction == null;
				using (beginTransaction ? connector.BeginTransaction() : null)
				{
					var id = connector.QueryFirstOrDefault<long?>(@"select GuideSectionId from GuideSections where GuideSection = @GuideSection;", ("GuideSection", key));
					if (createIfMissing && id == null)
						id = connector.QueryFirst<long>(@"insert into GuideSections (GuideSection) values (@GuideSection); select last_insert_rowid();", ("GuideSection", key));
					if (beginTransaction)
						connector.CommitTransaction();
					return (int?) id;
				}
			}

			public int? TryGetInputIdId(string key, bool createIfMissing)
			{
				return TryGetInputIdId(key, createIfMissing, m_connector);
			}

			/// <summary>
			/// Finds or optionally inserts a row in InputIds. With createIfMissing false, a missing
			/// key gives null.
			/// </summary>
			public static int? TryGetInputIdId(string key, bool createIfMissing, DbConnector connector)
			{
				var beginTransaction = createIfMissing && connector.Transaction == null;
				using (beginTransaction ? connector.BeginTransaction() : null)
				{
					var id = connector.QueryFirstOrDefault<long?>(@"select InputIdId from InputIds where InputId = @InputId;", ("InputId", key));
					if (createIfMissing && id == null)
						id = connector.QueryFirst<long>(@"insert into InputIds (InputId) values (@InputId); select last_insert_rowid();", ("InputId", key));
					if (beginTransaction)
						connector.CommitTransaction();
					return (int?) id;
				}
			}

			/// <summary>
			/// The connector that every instance method uses, either directly or by passing it to a
			/// static overload.
			/// </summary>
			readonly DbConnector m_connector;
		}
	}
}
