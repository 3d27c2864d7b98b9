/*
 * Reads one page of note anchor text ranges for a resource version from SQLite and returns them as
 * markups, optionally with the matching notes. The resource id and version are first resolved to a
 * row id. Ranges are then queried past a start offset in either direction, one row beyond the
 * limit. The page is trimmed to the limit, and each distinct note is loaded once. When the fields
 * and anchor settings call for it, text range lookups are applied to those notes.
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
using Libronix.Utility;

namespace Torbevex.NotesApi.ClientData
{
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>, IFacilitySyncClientRepository2<SyncItemDto>,
		IFacilitySyncClientRepository<SyncItemDto>, INotesCommonRepository, IDisposable
	{
		/// <summary>
		/// Paging works through the row offset held in next, not the text offset. For example,
		/// limit 10 and next 20 query 11 rows from row 20; if 11 come back, 10 are returned with
		/// Next 30 and Partial true.
		/// </summary>
		public async Task<GetNotesMarkupResponse> GetNotesMarkupAsync(string resourceId, string resourceVersion, ICollection<NoteField> noteFields,
			bool backward, int startOffset, int limit, int? next, CancellationToken cancellationToken, NoteAnchorSettings anchorSettings)
		{
			using (var connector = OpenConnector())
			{
				var markups = new List<(int Offset, int Length, NoteRecord Note)>();

				var mapper = CreateNotesDataMapper(connector);
				var resourceVersionId = NotesDataUtility.TryGetResourceVersionId(mapper, resourceId, resourceVersion);
				// An unknown resource or version leaves the list empty, so the response has no
				// markups and Partial is false.
				if (resourceVersionId != null)
				{
					var columns = new HashSet<string> { "NoteId", "ExternalId" };
					NotesDataUtility.AddNoteRecordColumnsForFields(columns, noteFields);
					var joinedColumns = columns.Select(x => "n." + x).Join(", ");

					// Going backward keeps ranges ending before the start offset, nearest first.
					// Going forward keeps ranges ending at or after it. Notes with an empty
					// notebook external id pass the notebook filter, as do notes in live
					// notebooks.
					var markupsQuery = connector.Enumerate<(int Offset, int PastEnd, NoteRecord Note)>($@"
						select tr.Offset, tr.PastEnd, {joinedColumns}
						from NoteAnchorTextRanges tr
						inner join Notes n on tr.NoteId = n.NoteId
						where tr.ResourceVersionId = @ResourceVersionId and {(backward ? "tr.PastEnd < @StartOffset" : "tr.PastEnd >= @StartOffset")}
							and n.IsDeleted = 0 and n.IsTrashed = 0 and n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0)
						order by tr.Offset {(backward ? "desc" : "asc")}
						limit @Limit offset @Offset;",
						("ResourceVersionId", resourceVersionId),
						("StartOffset", startOffset),
						("Limit", limit + 1),
						("Offset", next ?? 0));

					// The range is turned into a length; Offset 5 and PastEnd 12 give length 7.
					markups.AddRange(markupsQuery.Select(markup => (markup.Offset, markup.PastEnd - markup.Offset, markup.Note)));
				}

				cancellationToken.ThrowIfCancellationRequested();

				// A null noteFields means the caller wants no notes, and the response's Notes is
				// then null.
				var notes = noteFields == null ? null : new Dictionary<long, NoteDto>();
				var resultMarkups = new List<(int Offset, int Length, string ExternalId, bool StartsBefore, bool EndsAfter)>();

				// The extra row from the query is dropped here and only counted below.
				foreach (var markup in markups.Take(limit))
				{
					// Several ranges can belong to one note, so each note id is converted only
					// once.
					if (notes != null && !notes.ContainsKey(markup.Note.NoteId))
						notes.Add(markup.Note.NoteId, await markup.Note.GetNoteFromRecordAsync(m_userId, noteFields, mapper, cancellationToken).ConfigureAwait(false));

					resultMarkups.Add((markup.Offset, markup.Length, markup.Note.ExternalId, false, false));
				}

				// The lookup step only runs when notes were requested.
				if (notes != null && NotesCoreUtility.ShouldGetTextRangeLookupsForNotes(noteFields, anchorSettings))
				{
					var textRangeLookupsByNoteId = new Dictionary<long, List<(int AnchorIndex, NoteAnchorTextRangeLookupDto Lookup)>>();
					GetTextRangeLookupsForNotes(connector, notes.Keys.ToSet(), textRangeLookupsByNoteId, anchorSettings);
					foreach (var linkPair in notes)
						NotesCoreUtility.ApplyTextRangeLookupsForNotes(textRangeLookupsByNoteId, linkPair.Key, linkPair.Value);
				}

				// Getting more rows than the limit proves that another page exists.
				var partial = markups.Count > limit;

				return new GetNotesMarkupResponse
				{
					Markups = resultMarkups,
					Notes = notes?.Values.ToList(),
					Next = !partial ? null : (int?) ((next ?? 0) + limit),
					Partial = partial,
				};
			}
		}
	}
}
