/*
 * Holds one part of a sealed SQLite-backed notes repository for a single user. The constructor
 * checks the settings and builds empty caches. Each query method opens its own connector and
 * disposes it when the method ends. FindNotebooksAsync loads every matching notebook row, then
 * sorts, applies the page key and takes one page in memory. It builds the next key from the last
 * notebook returned. The markup methods only reshape their arguments and pass them to
 * GetNotesMarkupAsync overloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.Data;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Torbevex.FacilitySync;
using Libronix.Utility;
using Libronix.Utility.Invariant;
using Libronix.Utility.Json;
using Libronix.Utility.Logging;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// A Notes repository that stores data in a SQLite database.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>, IFacilitySyncClientRepository2<SyncItemDto>, IFacilitySyncClientRepository<SyncItemDto>, INotesCommonRepository, IDisposable
	{
		/// <summary>
		/// Creates a SqliteNotesClientRepository.
		/// </summary>
		/// <param name="settings">The settings.</param>
		public SqliteNotesClientRepository(SqliteNotesClientRepositorySettings settings)
		{
			// The null check comes first because every later step reads from settings.
			if (settings == null)
				throw new ArgumentNullException(nameof(settings));
			// When the settings carry no logging service, the logger comes from
			// LoggingService.Default.
			Log = (settings.LoggingService ?? LoggingService.Default).GetLogger(nameof(SqliteNotesClientRepository));

			// A missing connector factory fails here in the constructor, not later at the first
			// query.
			m_openConnector = settings.OpenConnector ?? throw new ArgumentException("OpenConnector is required.", nameof(settings));
			m_whenDisposed = settings.WhenDisposed;

			// UserId is nullable, so the pattern unwraps it and a null value throws.
			if (settings.UserId is not { } userId)
				throw new ArgumentException("UserId is required.", nameof(settings));
			m_userId = userId;
			// Zero and negative ids are rejected, so a user id of 0 throws here.
			if (m_userId <= 0)
				throw new ArgumentException("Invalid UserId.", nameof(settings));
			m_userIdAsString = m_userId.ToInvariantString();

			m_digitalLibraryService = settings.DigitalLibraryService ?? throw new ArgumentException("DigitalLibraryService is required.", nameof(settings));

			// Every repository instance starts with its own empty caches. The word-number sets are
			// keyed by user, version and word-number index.
			m_cache = new NotesDataMapperCache();
			m_milestonesCache = new AsyncInMemoryCache<MilestonesData>();
			m_wordNumberSetsToCache = new Dictionary<(long UserId, int VersionId, int WordNumberIndex), WordNumberSet>();
		}

		/// <inheritdoc />
		public string ShortName => "NotesApi";

		/// <inheritdoc />
		public int ApiSchema => NotesApiUtility.ApiSchema;

		/// <inheritdoc />
		public int UserId => m_userId;

		/// <inheritdoc />
		public async Task<GetNotebookResponse> GetNotebookAsync(string externalId, ICollection<NotebookField> fields, bool includeHidden, CancellationToken cancellationToken)
		{
			// The using declaration disposes the connector on every return path, including the
			// early return for a missing notebook.
			using var connector = OpenConnector();

			// When includeHidden is true, the IsDeleted filter is left out, so deleted notebooks
			// are found too.
			var notebookRecord = connector.QueryFirstOrDefault<NotebookRecord>($@"
					select {s_notebookColumnsSql}
					from Notebooks nb
					where ExternalId = @ExternalId { (includeHidden ? "" : "and IsDeleted = 0") };
					", ("ExternalId", externalId));
			// A missing notebook is reported through a flag, not through a null response or an
			// exception.
			if (notebookRecord is null)
				return new GetNotebookResponse { IsNotebookMissing = true };
			// When fields is null, no DTO is built and the response carries only the NotebookId.
			var notebookDto = fields is null ? null : await NotesDataUtility.GetNotebookFromRecordAsync(notebookRecord, m_userId, fields, cancellationToken).ConfigureAwait(false);

			if (notebookDto is not null && fields.Contains(NotebookField.NoteCount))
			{
				// The count skips deleted and trashed notes. SQLite returns count(*) as a long, so
				// it is narrowed to int.
				notebookDto.NoteCount = (int) connector.QueryFirstOrDefault<long>(@"
						select count(*)
						from Notes
						where NotebookExternalId = @ExternalId and IsDeleted = 0 and IsTrashed = 0;
						", ("ExternalId", externalId));
			}

			return new GetNotebookResponse
			{
				NotebookId = notebookRecord.NotebookId,
				Notebook = notebookDto,
			};
		}

		/// <inheritdoc />
		public async Task<FindNotebooksResponse> FindNotebooksAsync(FindNotebooksRequest request, CancellationToken cancellationToken)
		{
			bool isTrashed = request.IsTrashed;
			// The cap lets limit + 1 below stay in range. A request limit of int.MaxValue becomes
			// int.MaxValue - 1, so the Take count is exactly int.MaxValue.
			int limit = Math.Min(request.Limit, int.MaxValue - 1); // avoid overflow below

			NotebookKey? nextKey = request.NextKey;
			ICollection<NotebookField> fields = request.Fields;
			var language = new LanguageName(request.Locale.Language);
			var stringComparer = request.Locale.StringComparer;

			using var connector = OpenConnector();

			// Deleted and syncing notebooks are excluded in SQL. Sorting and paging then run in
			// memory over all remaining rows.
			var sql = $@"
					select {s_notebookColumnsSql}
					from Notebooks nb
					where IsDeleted = 0 and IsTrashed = @IsTrashed and IsSyncing = 0;
					";

			var notebookRecords = connector.Query<NotebookRecord>(sql, ("IsTrashed", isTrashed)).AsEnumerable();
			Dictionary<string, string> sortTitles = request.Sort == NotebookSort.Title ? new Dictionary<string, string>() : null;

			// Dates are compared ordinally as strings. NotebookId breaks ties, so the order is
			// total and page boundaries stay stable between calls.
			if (request.Sort is null)
				notebookRecords = notebookRecords.OrderBy(x => x.NotebookId);
			else if (request.Sort == NotebookSort.CreatedDesc)
				notebookRecords = notebookRecords.OrderByDescending(x => x.CreatedDate, StringComparer.Ordinal).ThenByDescending(x => x.NotebookId);
			else if (request.Sort == NotebookSort.CreatedAsc)
				notebookRecords = notebookRecords.OrderBy(x => x.CreatedDate, StringComparer.Ordinal).ThenBy(x => x.NotebookId);
			else if (request.Sort == NotebookSort.ModifiedDesc)
				notebookRecords = notebookRecords.OrderByDescending(x => x.ModifiedDate, StringComparer.Ordinal).ThenByDescending(x => x.NotebookId);
			else if (request.Sort == NotebookSort.ModifiedAsc)
				notebookRecords = notebookRecords.OrderBy(x => x.ModifiedDate, StringComparer.Ordinal).ThenBy(x => x.NotebookId);
			else if (request.Sort == NotebookSort.Title)
				notebookRecords = notebookRecords.OrderBy(x => x.Title, stringComparer).ThenBy(x => x.NotebookId);
			else
				throw new InvalidOperationException($"Unexpected sort: {request.Sort}");

			if (nextKey is not null)
			{
				Func<NotebookRecord, bool> predicate;
				// Each predicate matches the ordering chosen above and keeps the records from the
				// key on in that order, comparing the sort value first and NotebookId second to
				// break ties; the key already points one id past the last notebook returned.
				if (request.Sort is null)
					predicate = x => x.NotebookId >= nextKey.NextNotebookId;
				else if (request.Sort == NotebookSort.CreatedDesc)
					predicate = x => (string.CompareOrdinal(x.CreatedDate, nextKey.CreatedDate) <= 0 && x.NotebookId <= nextKey.NextNotebookId) || string.CompareOrdinal(x.CreatedDate, nextKey.CreatedDate) < 0;
				else if (request.Sort == NotebookSort.CreatedAsc)
					predicate = x => (string.CompareOrdinal(x.CreatedDate, nextKey.CreatedDate) >= 0 && x.NotebookId >= nextKey.NextNotebookId) || string.CompareOrdinal(x.CreatedDate, nextKey.CreatedDate) > 0;
				else if (request.Sort == NotebookSort.ModifiedDesc)
					predicate = x => (string.CompareOrdinal(x.ModifiedDate, nextKey.ModifiedDate) <= 0 && x.NotebookId <= nextKey.NextNotebookId) || string.CompareOrdinal(x.ModifiedDate, nextKey.ModifiedDate) < 0;
				else if (request.Sort == NotebookSort.ModifiedAsc)
					predicate = x => (string.CompareOrdinal(x.ModifiedDate, nextKey.ModifiedDate) >= 0 && x.NotebookId >= nextKey.NextNotebookId) || string.CompareOrdinal(x.ModifiedDate, nextKey.ModifiedDate) > 0;
				else if (request.Sort == NotebookSort.Title)
					predicate = x => (stringComparer.Compare(x.Title, nextKey.Title) >= 0 && x.NotebookId >= nextKey.NextNotebookId) || stringComparer.Compare(x.Title, nextKey.Title) > 0;
				else
					throw new InvalidOperationException($"Unexpected sort: {request.Sort}");

				// Example for CreatedAsc with a key date of B and a NextNotebookId of 7: a record
				// (B, 7) is kept, (B, 6) is dropped and (C, 1) is kept.
				notebookRecords = notebookRecords.Where(predicate);
			}

			// One record beyond the limit is fetched only to tell whether another page exists.
			notebookRecords = notebookRecords.Take(limit + 1);

			var records = notebookRecords.ToList();

			var notebookDtos = new List<NotebookDto>();
			// The ids are added in the same order as notebookDtos, so the Zip below pairs each DTO
			// with its own notebook.
			var noteCountNotebookIds = fields.Contains(NotebookField.NoteCount) ? new List<string>() : null;
			foreach (var notebookRecord in records.Take(limit))
			{
				notebookDtos.Add(await NotesDataUtility.GetNotebookFromRecordAsync(notebookRecord, m_userId, fields, cancellationToken).ConfigureAwait(false));
				noteCountNotebookIds?.Add(notebookRecord.ExternalId);
			}

			// Checking the count keeps the query from being built with an empty in list.
			if (noteCountNotebookIds is not null && noteCountNotebookIds.Count > 0)
			{
				// The ids are written into the SQL through EscapeSqlString, not passed as
				// parameters.
				var sql2 = $@"
						select NotebookExternalId, count(*) as NoteCount
						from Notes
						where NotebookExternalId in ({ noteCountNotebookIds.Select(EscapeSqlString).Join(", ") }) and IsDeleted = 0 and IsTrashed = 0
						group by NotebookExternalId;";

				// A notebook with no live notes has no row in this result, so GetValueOrDefault
				// gives it a count of 0.
				var noteCounts = connector.EnumerateNoCache<NoteCountRecord>(sql2).ToDictionary(x => x.NotebookExternalId, x => (int) x.NoteCount);

				foreach (var tuple in notebookDtos.Zip(noteCountNotebookIds))
					tuple.First.NoteCount = noteCounts.GetValueOrDefault(tuple.Second);
			}

			NotebookKey? key;
			// The key is built from the last record actually returned. With limit 10 and 11
			// records it uses index 9, and with 4 records it uses index 3. With no records or a
			// limit of 0, the request key is returned unchanged.
			if (records.Count > 0 && limit > 0)
				key = NotesDataUtility.CreateNextNotebookKeyForNotebookRecord(records[Math.Min(records.Count - 1, limit - 1)], request.Sort);
			else
				key = request.NextKey;

			// Partial is true only when the extra record beyond the limit was found.
			return new FindNotebooksResponse
			{
				Notebooks = notebookDtos,
				NextKey = key,
				Partial = records.Count >= limit + 1,
			};
		}

		/// <inheritdoc />
		public async Task<GetNotesMarkupResponse> GetNotesMarkupForRangesAsync(string resourceId, string resourceVersion, int limit, int? next, ICollection<(int StartOffset, int EndOffset)> ranges, ICollection<NotesMarkupSource> sources, ICollection<NoteField> noteFields, NoteAnchorSettings anchorSettings, CancellationToken cancellationToken)
		{
			// The ranges come as start and end offsets; the markup query takes offset and length.
			return await GetNotesMarkupAsync(resourceId, resourceVersion, sources, ranges.Select(x => (x.StartOffset, x.EndOffset - x.StartOffset)).ToList(), next, limit, noteFields, anchorSettings, cancellationToken).ConfigureAwait(false);
		}

		/// <inheritdoc />
		public async Task<GetNotesMarkupResponse> GetSubsequentNotesMarkupAsync(string resourceId, string resourceVersion, int limit, int? next, int startOffset, bool backward, ICollection<NoteField> noteFields, NoteAnchorSettings anchorSettings, CancellationToken cancellationToken)
		{
			// With no ranges the start offset and direction select the text-range notes.
			return await GetNotesMarkupAsync(resourceId, resourceVersion, noteFields, backward, startOffset, limit, next, cancellationToken, anchorSettings).ConfigureAwait(false);
		}

		/// <inheritdoc />
		public async Task<IReadOnlyList<NotesWithNoteStyle>> GetNotesWithNoteStylesAsync(IReadOnlyList<NoteStyleDto> styles, CancellationToken cancellationToken)
		{
			// One connector and one data mapper serve every style in the list. The result keeps
			// the input order of the styles.
			using var connector = OpenConnector();
			var notesDataMapper = CreateNotesDataMapper(connector);
			var result = new List<NotesWithNoteStyle>(styles.Count);

			foreach (var style in styles)
			{
				// Cancellation is checked between styles, not during a running query.
				cancellationToken.ThrowIfCancellationRequested();
				// If Highlight is null, reading Value throws InvalidOperationException.
				var styleId = notesDataMapper.GetNoteStyleId(style.Highlight!.Value.GetInternalNoteStyleName(style.MarkupStyle));
				// For NoteHighlight.None, notes with no style at all also match.
				var whereClause = style.Highlight != NoteHighlight.None ? "NoteStyleId = @NoteStyleId" : "(NoteStyleId = @NoteStyleId or NoteStyleId is null)";

				// The union with an empty string admits notes whose NotebookExternalId is empty.
				// It also admits notes in non-deleted notebooks whose role is Normal or
				// DeleteFromTrash.
				var noteIds = connector.Query<string>($@"
						select ExternalId
						from Notes
						where IsDeleted = 0 and {whereClause} and
							NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and (Role in ({(int) NotebookRole.DeleteFromTrash}, {(int) NotebookRole.Normal})));
						", ("NoteStyleId", styleId));

				result.Add(new Core.NotesWithNoteStyle
				{
					Style = style,
					NoteIds = noteIds,
				});
			}

			return result;
		}

		private const string c_noteSyncIdPrefix = "note/";
		private const string c_notebookSyncIdPrefix = "notebook/";
		private const int c_maxCachedWordNumberCount = 100;

		private readonly int m_userId;
		private readonly string m_userIdAsString;
		private readonly INotesDigitalLibraryService m_digitalLibraryService;
		private readonly Func<DbConnector> m_openConnector;
		private Action m_whenDisposed;
		private readonly NotesDataMapperCache m_cache;
		private readonly AsyncInMemoryCache<MilestonesData> m_milestonesCache;
		private readonly Dictionary<(long UserId, int VersionId, int WordNumberIndex), WordNumberSet> m_wordNumberSetsToCache;
		private DataTypePreferences m_dataTypePreferences;
		private string m_bibleBookOrderSql;
		/// <summary>
		/// An initial and maximum count of 1 lets only one caller hold the semaphore at a time.
		/// </summary>
		private readonly SemaphoreSlim m_bibleDataTypeNamesSemaphore = new SemaphoreSlim(1, 1);
	}
}
