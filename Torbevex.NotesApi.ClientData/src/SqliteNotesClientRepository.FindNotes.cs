/*
 * Builds SQLite queries for one page of notes, and shares two helpers that find or create a sync
 * ChangeTracker in a list by note or notebook id. FindNotesAsync gathers SQL conditions and named
 * parameters from the request's trash state, query, id filter, field filters and sort. It keeps a
 * copy of these as the base filter for the total and facet counts, then adds sort joins and a seek
 * condition from the previous page's key for the page query alone. It fetches one row more than
 * the limit, so it can tell whether more notes remain, and that extra row becomes the next key.
 * Page rows become NoteDtos, and facets are counted by grouped queries over the base filter.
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
using Libronix.Utility;
using Libronix.Utility.Invariant;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// Note search (find notes with filters, sort, paging, totals and facets) and the change trackers of sync integration.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository
	{
		/// <summary>
		/// AddInCondition, at the end, appends to the same conditions and parameters lists, so
		/// every filter must be added before whereSql is built from them.
		/// </summary>
		public async Task<FindNotesResponse> FindNotesAsync(FindNotesRequest request, CancellationToken cancellationToken)
		{
			var sort = request.Sort ?? NoteSort.ModifiedDesc;
			// Capped so that Limit + 1 further down cannot overflow: int.MaxValue becomes
			// int.MaxValue - 1, and the query limit becomes int.MaxValue.
			int limit = Math.Min(request.Limit, int.MaxValue - 1);
			var parameters = new List<(string Name, object Value)> { ("IsTrashed", request.IsTrashed) };
			var conditions = new List<string> { "n.IsDeleted = 0", "n.IsTrashed = @IsTrashed" };
			// The empty string in the union keeps notes with no notebook. Notes in deleted or
			// trashed notebooks are left out, but only when listing untrashed notes.
			if (!request.IsTrashed)
				conditions.Add("n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0)");

			if (request.FoldedQuery is { } query)
			{
				// the query matches the folded plain text of the content or a tag
				conditions.Add(@"(n.FoldedContent like @Query escape '\' or exists (select 1 from NoteTags qnt inner join Tags qt on qnt.TagId = qt.TagId where qnt.NoteId = n.NoteId and qt.FoldedText like @Query escape '\'))");
				// Wrapped in % for a substring match. For example, "grace" becomes %grace% after
				// EscapeSqlLike, which works together with the escape '\' clause above.
				parameters.Add(("Query", "%" + EscapeSqlLike(query) + "%"));
			}
			// An empty id list turns into the condition "0", which matches no notes.
			if (request.FilterNoteIds is { } filterNoteIds)
				AddInCondition("n.ExternalId", "FilterNoteId", filterNoteIds);

			// Gives each filter its own parameter prefix (Filter0, Filter1, …), so two filters on
			// the same field do not clash.
			int filterIndex = 0;
			foreach (var filter in request.Filters.EmptyIfNull())
			{
				// A filter with no Values list is treated as a one-value list. CommonNotesApi
				// rejects filters that have neither.
				var values = filter.Values ?? new[] { filter.Value };
				var name = "Filter" + (filterIndex++).ToInvariantString();
				if (filter.Field == NoteFacetField.Notebook)
				{
					AddInCondition("n.NotebookExternalId", name, values);
				}
				else if (filter.Field == NoteFacetField.Tag)
				{
					// The tag values are case-folded (next line) so they compare with the folded
					// tag text. The match is therefore case-insensitive.
					conditions.Add($"exists (select 1 from NoteTags fnt inner join Tags ft on fnt.TagId = ft.TagId where fnt.NoteId = n.NoteId and ft.FoldedText in ({CreateIndexedParameterNames("@" + name, values.Count).Join(", ")}))");
					parameters.AddRange(CreateIndexedSqlParameterValues(name, values.Select(x => StringUtility.FoldCase(x))));
				}
				else if (filter.Field == NoteFacetField.NoteKind)
				{
					// Turns each kind name into the integer id kept in n.Kind.
					AddInCondition("n.Kind", name, values.Select(x => (object) NoteKindIdMapper.Map(new NoteKind(x).MapNoteKind())).ToList());
				}
				else if (filter.Field == NoteFacetField.Created || filter.Field == NoteFacetField.Modified)
				{
					// the widest of the chosen date ranges
					var start = values.Select(x => NotesDataUtility.GetDateFacetStart(new DateFacet(x), request.TimeZoneOffset)).Min();
					// Choosing both Today and Last7Days keeps the earlier start, so the filter
					// covers the last 7 days. .Value further down relies on CommonNotesApi having
					// rejected empty and undefined date values.
					conditions.Add($"{(filter.Field == NoteFacetField.Created ? "n.CreatedDate" : "n.ModifiedDate")} >= @{name}");
					parameters.Add((name, NotesApiUtility.RenderDateTime(start.Value)));
				}
				else if (filter.Field == NoteFacetField.AnchorBibleBook)
				{
					// Book numbers were checked by CommonNotesApi to be plain digits, so this
					// parse has only valid input to read.
					AddInCondition("n.AnchorBibleBook", name, values.Select(x => (object) InvariantConvert.ParseInt32(x)).ToList());
				}
				else if (filter.Field == NoteFacetField.AnchorDataType)
				{
					// Data types are matched by name through the DataTypes table, not by id.
					conditions.Add($"n.AnchorDataTypeId in (select DataTypeId from DataTypes where Name in ({CreateIndexedParameterNames("@" + name, values.Count).Join(", ")}))");
					parameters.AddRange(CreateIndexedSqlParameterValues(name, values));
				}
				else if (filter.Field == NoteFacetField.AnchorResource)
				{
					conditions.Add($"n.AnchorResourceIdId in (select ResourceIdId from ResourceIds where ResourceId in ({CreateIndexedParameterNames("@" + name, values.Count).Join(", ")}))");
					parameters.AddRange(CreateIndexedSqlParameterValues(name, values));
				}
				else if (filter.Field == NoteFacetField.Author)
				{
					// CreatedBy null marks the user's own notes. If both User and NotUser are
					// chosen, or neither, no condition is added and all authors match.
					bool user = values.Contains(AuthorFacet.User.ToString());
					bool notUser = values.Contains(AuthorFacet.NotUser.ToString());
					if (user != notUser)
						conditions.Add(user ? "n.CreatedBy is null" : "n.CreatedBy is not null");
				}
				else
				{
					// Only reached for a field outside the ones handled above. CommonNotesApi
					// limits filters to its s_filterFields list.
					throw new InvalidOperationException($"Unexpected filter field: {filter.Field}");
				}
			}

			// the anchor sorts list only notes with such an anchor, once per anchor
			if (sort == NoteSort.Reference)
			{
				// Added to the shared conditions, so the total and the facets also count only
				// these notes.
				conditions.Add("n.NoteId in (select NoteId from NoteAnchorFacetReferences)");
			}
			else if (sort == NoteSort.TextRange)
			{
				// Only anchors in the current version of the chosen resource with a non-negative
				// offset count.
				conditions.Add("n.NoteId in (select tr.NoteId from NoteAnchorTextRanges tr inner join ResourceVersions rv on rv.ResourceVersionId = tr.ResourceVersionId where rv.ResourceId = @TextRangeResourceId and rv.IsCurrent and tr.Offset >= 0)");
				parameters.Add(("TextRangeResourceId", request.TextRangeResourceId));
			}

			// Snapshot of the filter without sort joins or paging. The total and the facet queries
			// use it with parameters, never pageParameters.
			string whereSql = conditions.Join(" and ");
			// Copies, so that page-only conditions and parameters do not leak into whereSql's
			// users.
			var pageConditions = new List<string>(conditions);
			var pageParameters = new List<(string Name, object Value)>(parameters);
			string orderSql;
			string fromSql = "Notes n";
			// Sorts that do not join anchors report anchor index 0 for every row.
			string foundInfoSql = "0 as AnchorIndex";
			// A key describes the first row of the page it starts (the extra row of the page
			// before). That is why every seek below compares NoteId with >= or <=.
			var key = request.NextKey;
			if (sort == NoteSort.Reference)
			{
				// The join gives one row per anchor reference, so a note can appear on the page
				// once per anchor.
				fromSql = "Notes n inner join NoteAnchorFacetReferences fr on fr.NoteId = n.NoteId";
				foundInfoSql = "fr.AnchorIndex, fr.SortKey as ReferenceSortKey";
				orderSql = "fr.SortKey, n.NoteId, fr.AnchorIndex";
				if (key is object)
				{
					pageConditions.Add("(fr.SortKey > @KeySortKey or (fr.SortKey = @KeySortKey and n.NoteId >= @KeyNoteId))");
					// A key without a sort key seeks from an empty byte array.
					pageParameters.Add(("KeySortKey", key.ReferenceSortKey ?? new byte[0]));
					pageParameters.Add(("KeyNoteId", key.NextNoteId));
				}
			}
			else if (sort == NoteSort.TextRange)
			{
				fromSql = "Notes n inner join NoteAnchorTextRanges tr on tr.NoteId = n.NoteId inner join ResourceVersions rv on rv.ResourceVersionId = tr.ResourceVersionId";
				// The shared condition only requires that the note has such an anchor. This one
				// limits which joined anchor rows are listed.
				pageConditions.Add("rv.ResourceId = @TextRangeResourceId and rv.IsCurrent and tr.Offset >= 0");
				foundInfoSql = "tr.AnchorIndex, tr.Offset as TextRangeOffset";
				orderSql = "tr.Offset, n.NoteId, tr.AnchorIndex";
				if (key is object)
				{
					pageConditions.Add("(tr.Offset > @KeyOffset or (tr.Offset = @KeyOffset and n.NoteId >= @KeyNoteId))");
					pageParameters.Add(("KeyOffset", key.TextRangeOffset ?? 0));
					pageParameters.Add(("KeyNoteId", key.NextNoteId));
				}
			}
			else if (sort == NoteSort.CreatedDesc || sort == NoteSort.CreatedAsc || sort == NoteSort.ModifiedDesc || sort == NoteSort.ModifiedAsc)
			{
				// For CreatedAsc the seek reads "n.CreatedDate > @KeyDate or (n.CreatedDate =
				// @KeyDate and n.NoteId >= @KeyNoteId)". The descending sorts use < and <=.
				var column = sort == NoteSort.CreatedDesc || sort == NoteSort.CreatedAsc ? "n.CreatedDate" : "n.ModifiedDate";
				var direction = sort == NoteSort.CreatedAsc || sort == NoteSort.ModifiedAsc ? "asc" : "desc";
				var compare = direction == "asc" ? ">" : "<";
				orderSql = $"{column} {direction}, n.NoteId {direction}";
				if (key is object)
				{
					pageConditions.Add($"({column} {compare} @KeyDate or ({column} = @KeyDate and n.NoteId {compare}= @KeyNoteId))");
					pageParameters.Add(("KeyDate", column == "n.CreatedDate" ? key.CreatedDate : key.ModifiedDate));
					pageParameters.Add(("KeyNoteId", key.NextNoteId));
				}
			}
			else if (sort == NoteSort.Placement)
			{
				orderSql = "n.NotebookExternalId, n.Rank, n.NoteId";
				if (key is object)
				{
					pageConditions.Add("(n.NotebookExternalId > @KeyNotebookId or (n.NotebookExternalId = @KeyNotebookId and (n.Rank > @KeyRank or (n.Rank = @KeyRank and n.NoteId >= @KeyNoteId))))");
					// A key without a notebook seeks from "", the notebook id of notes with no
					// notebook.
					pageParameters.Add(("KeyNotebookId", key.NotebookId ?? ""));
					pageParameters.Add(("KeyRank", key.Rank));
					pageParameters.Add(("KeyNoteId", key.NextNoteId));
				}
			}
			else
			{
				throw new InvalidOperationException($"Unexpected sort: {sort}");
			}
			// With Limit 30 the query asks for up to 31 rows. If 31 come back, the 31st becomes
			// NextKey and Partial is true.
			pageParameters.Add(("Limit", limit + 1));

			var fields = request.Fields;
			// The id columns are always read. The helpers add the columns needed for the requested
			// fields and for building this sort's key, and the set drops duplicates.
			var columns = new HashSet<string> { nameof(NoteRecord.NoteId), nameof(NoteRecord.ExternalId) };
			NotesDataUtility.AddNoteRecordColumnsForFields(columns, fields);
			NotesDataUtility.AddNoteRecordColumnsForNoteKey(columns, sort);

			using var connector = OpenConnector();
			var records = connector.QueryNoCache<(NoteRecord Record, FoundNoteInfo Info)>($@"
				select {columns.Select(x => "n." + x).Join(", ")}, null, {foundInfoSql}
				from {fromSql}
				where {pageConditions.Join(" and ")}
				order by {orderSql}
				limit @Limit;", pageParameters);

			cancellationToken.ThrowIfCancellationRequested();
			var mapper = CreateNotesDataMapper(connector);
			// Drops the extra lookahead row, if there is one.
			var page = records.Take(limit).ToList();
			// Null when the fields and anchor settings need no text-range lookups.
			var textRangeLookupsByNoteId = NotesCoreUtility.ShouldGetTextRangeLookupsForNotes(fields, request.AnchorSettings) ? new Dictionary<long, List<(int AnchorIndex, NoteAnchorTextRangeLookupDto Lookup)>>() : null;
			// Note ids are made distinct because the anchor sorts can list a note more than once.
			GetTextRangeLookupsForNotes(connector, page.Select(x => x.Record.NoteId).Distinct().ToList(), textRangeLookupsByNoteId, request.AnchorSettings);
			var notes = new List<NoteDto>();
			foreach (var (record, info) in page)
			{
				var note = await NotesDataUtility.GetNoteFromRecordAsync(record, info, m_userId, fields, mapper, cancellationToken).ConfigureAwait(false);
				NotesCoreUtility.ApplyTextRangeLookupsForNotes(textRangeLookupsByNoteId, record.NoteId, note);
				notes.Add(note);
			}

			// Counts every match without paging, taking the long from count(*) down to an int.
			// Only done when IncludeTotal is set.
			int? total = request.IncludeTotal ? (int) connector.QueryFirstNoCache<long>($"select count(*) from Notes n where {whereSql};", parameters.ToArray()) : default(int?);

			var facets = new List<(NoteFacetField Field, IReadOnlyList<(string Value, string Label, int Count)> Terms, bool More)>();
			// Each facet is counted over whereSql, so its counts include all filters, even a
			// filter on the facet's own field, but not paging.
			foreach (var facet in request.Facets.EmptyIfNull())
			{
				cancellationToken.ThrowIfCancellationRequested();
				int termLimit = facet.TermLimit ?? c_defaultFacetTermLimit;
				List<(string Value, string Label, int Count)> terms;
				if (facet.Field == NoteFacetField.Notebook)
				{
					// The left join keeps notes with no notebook (id "") and gives them a null
					// title. CommonNotesApi labels these later.
					terms = connector.QueryNoCache<(string, string, long)>($@"
						select n.NotebookExternalId, nb.Title, count(*)
						from Notes n
						left outer join Notebooks nb on nb.ExternalId = n.NotebookExternalId
						where {whereSql}
						group by n.NotebookExternalId
						order by count(*) desc, nb.Title;", parameters.ToArray()).Select(x => (x.Item1, x.Item2, (int) x.Item3)).ToList();
				}
				else if (facet.Field == NoteFacetField.Tag)
				{
					// Counts distinct notes per tag, using the tag's stored text as both its value
					// and its label.
					terms = connector.QueryNoCache<(string, long)>($@"
						select t.Text, count(distinct n.NoteId)
						from Notes n
						inner join NoteTags nt on nt.NoteId = n.NoteId
						inner join Tags t on t.TagId = nt.TagId
						where {whereSql}
						group by t.TagId
						order by count(distinct n.NoteId) desc, t.Text;", parameters.ToArray()).Select(x => (x.Item1, x.Item1, (int) x.Item2)).ToList();
				}
				else if (facet.Field == NoteFacetField.NoteKind)
				{
					// Maps each stored kind id back to its name.
					terms = connector.QueryNoCache<(int, long)>($@"
						select n.Kind, count(*)
						from Notes n
						where {whereSql}
						group by n.Kind
						order by count(*) desc, n.Kind;", parameters.ToArray()).Select(x => (NoteKindIdMapper.Map(x.Item1).MapNoteKind().ToString(), (string) null, (int) x.Item2)).ToList();
				}
				else if (facet.Field == NoteFacetField.Created || facet.Field == NoteFacetField.Modified)
				{
					var column = facet.Field == NoteFacetField.Created ? "n.CreatedDate" : "n.ModifiedDate";
					terms = new List<(string Value, string Label, int Count)>();
					// The ranges nest, so the counts add up: with 2 notes today and 3 more this
					// week, Today shows 2 and Last7Days shows 5. A range with a count of 0 is left
					// out.
					foreach (var dateFacet in new[] { DateFacet.Today, DateFacet.Last7Days, DateFacet.Last14Days, DateFacet.Last30Days })
					{
						var start = NotesApiUtility.RenderDateTime(NotesDataUtility.GetDateFacetStart(dateFacet, request.TimeZoneOffset).Value);
						var count = (int) connector.QueryFirstNoCache<long>($"select count(*) from Notes n where {whereSql} and {column} >= @DateStart;", parameters.Append(("DateStart", start)).ToArray());
						if (count != 0)
							terms.Add((dateFacet.ToString(), null, count));
					}
				}
				else if (facet.Field == NoteFacetField.AnchorBibleBook)
				{
					// Notes without a Bible book anchor are not counted.
					terms = connector.QueryNoCache<(int, long)>($@"
						select n.AnchorBibleBook, count(*)
						from Notes n
						where {whereSql} and n.AnchorBibleBook is not null
						group by n.AnchorBibleBook
						order by count(*) desc, n.AnchorBibleBook;", parameters.ToArray()).Select(x => (x.Item1.ToInvariantString(), (string) null, (int) x.Item2)).ToList();
				}
				else if (facet.Field == NoteFacetField.AnchorDataType || facet.Field == NoteFacetField.AnchorResource)
				{
					// The inner join leaves out notes without this kind of anchor.
					var joinSql = facet.Field == NoteFacetField.AnchorDataType ? "inner join DataTypes x on x.DataTypeId = n.AnchorDataTypeId" : "inner join ResourceIds x on x.ResourceIdId = n.AnchorResourceIdId";
					var valueSql = facet.Field == NoteFacetField.AnchorDataType ? "x.Name" : "x.ResourceId";
					terms = connector.QueryNoCache<(string, long)>($@"
						select {valueSql}, count(*)
						from Notes n
						{joinSql}
						where {whereSql}
						group by {valueSql}
						order by count(*) desc, {valueSql};", parameters.ToArray()).Select(x => (x.Item1, (string) null, (int) x.Item2)).ToList();
				}
				else if (facet.Field == NoteFacetField.Author)
				{
					// Gives at most two terms: true means the user's own notes.
					terms = connector.QueryNoCache<(bool, long)>($@"
						select n.CreatedBy is null, count(*)
						from Notes n
						where {whereSql}
						group by n.CreatedBy is null
						order by count(*) desc;", parameters.ToArray()).Select(x => ((x.Item1 ? AuthorFacet.User : AuthorFacet.NotUser).ToString(), (string) null, (int) x.Item2)).ToList();
				}
				else
				{
					throw new InvalidOperationException($"Unexpected facet field: {facet.Field}");
				}
				// Every term is fetched and then cut to the term limit. With a limit of 10 and 12
				// terms, 10 are kept and More is true.
				facets.Add((facet.Field.Value, terms.Take(termLimit).ToList(), terms.Count > termLimit));
			}

			// FirstKey comes from the first row of the page and NextKey from the lookahead row.
			// Facets is null only when the request asked for none.
			return new FindNotesResponse
			{
				Notes = notes,
				FirstKey = page.Count == 0 ? null : NotesDataUtility.CreateNoteKeyForNoteRecord(page[0].Record, page[0].Info, sort, request.TextRangeResourceId),
				NextKey = records.Count > limit ? NotesDataUtility.CreateNoteKeyForNoteRecord(records[limit].Record, records[limit].Info, sort, request.TextRangeResourceId) : null,
				Partial = records.Count > limit,
				Total = total,
				Facets = request.Facets is null ? null : facets,
			};

			// Captures conditions and parameters. An empty value list adds the condition "0",
			// which makes the whole query match nothing.
			void AddInCondition<T>(string column, string name, IReadOnlyCollection<T> values)
			{
				if (values.Count == 0)
				{
					conditions.Add("0");
					return;
				}
				conditions.Add($"{column} in ({CreateIndexedParameterNames("@" + name, values.Count).Join(", ")})");
				parameters.AddRange(CreateIndexedSqlParameterValues(name, values));
			}
		}

		/// <summary>
		/// The tracker of a note among those of one integration, made on first use.
		/// </summary>
		private ChangeTracker GetNoteTracker(string externalId, List<ChangeTracker> trackers)
		{
			// A linear search by note id. A miss creates a tracker and adds it to the list, so
			// later calls for the same id return that tracker.
			var tracker = trackers.FirstOrDefault(x => x.NoteId == externalId);
			if (tracker is null)
			{
				tracker = CreateSyncChangeTracker();
				tracker.NoteId = externalId;
				trackers.Add(tracker);
			}
			return tracker;
		}

		/// <summary>
		/// The tracker of a notebook among those of one integration, made on first use.
		/// </summary>
		private ChangeTracker GetNotebookTracker(string externalId, List<ChangeTracker> trackers)
		{
			// The same find-or-create as GetNoteTracker, matching by notebook id.
			var tracker = trackers.FirstOrDefault(x => x.NotebookId == externalId);
			if (tracker is null)
			{
				tracker = CreateSyncChangeTracker();
				tracker.NotebookId = externalId;
				trackers.Add(tracker);
			}
			return tracker;
		}

		/// <summary>
		/// Used when a facet has no TermLimit.
		/// </summary>
		private const int c_defaultFacetTermLimit = 10;

		// resources whose current versions have no word-number corpora, so no corresponding markup can come from them
		private readonly HashSet<string> m_versionsWithoutAnchors = new HashSet<string>();
	}
}
