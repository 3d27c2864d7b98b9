/*
 * Builds note markup for a resource's text ranges. For each requested range it collects markups
 * from up to four sources: text-range anchors in this resource version, reference and headword
 * anchors located through the resource's milestones, and text-range anchors in other resources
 * that share a word-number corpus with this one, mapped back through word numbers. All markups go
 * into one list in range order, and that list is paged with next and limit. Word number sets
 * fetched from the digital library service are kept in a shared, locked cache, and NeedsCacheSave
 * is raised once the work is done.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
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

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// SQLite-based implementation of <see cref="INotesClientRepository"/>.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>, IFacilitySyncClientRepository2<SyncItemDto>, IFacilitySyncClientRepository<SyncItemDto>, INotesCommonRepository, IDisposable
	{
		/// <summary>
		/// Returns markups for every requested range. Sources must be non-null because the code
		/// calls Contains on it. A null noteFields means no notes are returned, only markups. Next
		/// is an index into the combined markup list, not into any one range.
		/// </summary>
		public async Task<GetNotesMarkupResponse> GetNotesMarkupAsync(string resourceId, string resourceVersion, ICollection<NotesMarkupSource> sources, IReadOnlyList<(int Offset, int Length)> ranges, int? next, int limit, ICollection<NoteField> noteFields, NoteAnchorSettings anchorSettings, CancellationToken cancellationToken)
		{
			// Each flag turns one markup source on, so a request with an empty sources collection
			// returns no markups.
			bool addAnchorNoteMarkup = sources.Contains(NotesMarkupSource.TextRange);
			bool addReferenceNoteMarkup = sources.Contains(NotesMarkupSource.Reference);
			bool addHeadwordNoteMarkup = sources.Contains(NotesMarkupSource.Headword);
			bool addBibleReferenceNoteMarkup = sources.Contains(NotesMarkupSource.Corresponding);
			// Set only when newly retrieved word number sets are written to the shared cache. It
			// is checked at the end of the method.
			bool needsCacheSave = false;

			using (var connection = OpenConnector())
			{
				// Markups from every range and source go into this list in the order they are
				// produced, so one note can appear several times.
				var markups = new List<(int Offset, int Length, NoteRecord NoteRecord, bool StartsBefore, bool EndsAfter)>();

				var mapper = CreateNotesDataMapper(connection);
				// This is null when the resource version is not in the database, and the
				// text-range anchor query below is then skipped.
				long? resourceVersionId = NotesDataUtility.TryGetResourceVersionId(mapper, resourceId, resourceVersion);

				// NoteId and ExternalId are always selected because the paging loop uses NoteId to
				// add each note once and ExternalId to fill the markup DTO.
				var selectFieldSet = new HashSet<string>() { nameof(NoteRecord.NoteId), nameof(NoteRecord.ExternalId) };
				NotesDataUtility.AddNoteRecordColumnsForFields(selectFieldSet, noteFields);
				string selectFields = StringUtility.Join(selectFieldSet.Select(x => $"n.{x}"), ", ");

				foreach (var range in ranges)
				{
					// anchor ranges (the rows hold Offset and PastEnd; a markup takes a length)
					if (addAnchorNoteMarkup && resourceVersionId is object)
					{
						// The where clause keeps anchors that overlap the range. For a range (100,
						// 50), IndexedPastEnd is 150, so an anchor at 90..120 matches because 120
						// > 100, while one at 150..160 is excluded. The long cast keeps Offset +
						// Length from overflowing when Length is int.MaxValue. Notes outside any
						// notebook have an empty NotebookExternalId, which the select '' branch
						// admits. Rows keep their stored extent, with both flags false.
						markups.AddRange(connection.Enumerate<(NoteRecord, int, int)>(@$"
							select {selectFields}, tr.Offset, tr.PastEnd
							from NoteAnchorTextRanges tr
							inner join Notes n on tr.NoteId = n.NoteId
							where tr.ResourceVersionId = @ResourceVersionId and tr.Offset < @IndexedPastEnd and (tr.Offset >= @IndexedOffset or tr.PastEnd > @IndexedOffset) and n.IsDeleted = 0 and n.IsTrashed = 0 and n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0) and n.AnchorInputIdId is null;",
							("ResourceVersionId", resourceVersionId), ("IndexedPastEnd", (long) range.Offset + range.Length), ("IndexedOffset", range.Offset))
							.Select(r => (r.Item2, r.Item3 - r.Item2, r.Item1, false, false)));
					}

					// Cancellation is checked between the anchor query and the slower milestone
					// and corpus phases.
					cancellationToken.ThrowIfCancellationRequested();

					// reference and headword ranges
					if (addReferenceNoteMarkup || addHeadwordNoteMarkup)
					{
						// One core is left free, with a floor of 1: 8 processors give 7, and 1
						// processor gives 1.
						int processorCount = Math.Max(1, Environment.ProcessorCount - 1);
						// The cache key below holds only resource id and version, so only the
						// whole-resource request (0, int.MaxValue) may use the cache.
						bool shouldUseCache = range.Offset == 0 && range.Length == int.MaxValue;

						// The local function captures the current range, so the uncached path
						// fetches only that range's milestones.
						Task<MilestonesData> GetMilestonesAsync(CancellationToken ct) => m_digitalLibraryService.GetMilestonesAsync(resourceId, resourceVersion, range.Offset, range.Length, ct);
						MilestonesData milestones;
						if (shouldUseCache)
						{
							milestones = await m_milestonesCache.GetOrCreateValueAsync($"{resourceId}+{resourceVersion}", _ => GetMilestonesAsync(_), cancellationToken).ConfigureAwait(false);
						}
						else
						{
							milestones = await GetMilestonesAsync(cancellationToken).ConfigureAwait(false);
						}

						// reference notes
						if (addReferenceNoteMarkup && milestones.ReferenceMilestoneCount != 0)
						{
							// Maps database data type ids back to milestone data type names. Names
							// with no id in the database are skipped.
							var dataTypeNames = new Dictionary<int, string>();
							foreach (string dataTypeName in milestones.ReferenceDataTypes)
							{
								int? dataTypeId = NotesDataUtility.TryGetDataTypeId(mapper, dataTypeName);
								if (dataTypeId is object)
									dataTypeNames[dataTypeId.Value] = dataTypeName;
							}
							// The query is skipped when no ids are known, because the in list
							// would otherwise be empty.
							if (dataTypeNames.Count != 0)
							{
								// The null column fills the first field of the reference record
								// ahead of its own columns. Rows are grouped by NoteId, so each
								// group holds one note's references. Ids are written into the SQL
								// as invariant integers.
								var referenceRows = connection.Enumerate<(NoteRecord, NoteAnchorReferenceRecord)>(@$"
										select {StringUtility.Join(selectFieldSet.Select(x => $"n.{x}"), ", ")}, null, ar.DataTypeId, ar.StartSortKey, ar.PastEndSortKey, ar.NoteId
										from NoteAnchorReferences ar
										inner join Notes n on ar.NoteId = n.NoteId
										where ar.DataTypeId in ({StringUtility.Join(dataTypeNames.Keys.Select(x => InvariantConvert.ToInvariantString(x)), ", ")})
											and n.IsDeleted = 0 and n.IsTrashed = 0 and n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0);").GroupBy(r => r.Item2.NoteId).ToList();
								// The threshold is processorCount only when there are more than
								// 500 note groups and more than 5000 reference milestones.
								// Otherwise it is 1.
								markups.AddRange(NotesMarkupUtility.GenerateMarkup(referenceRows, range, r => milestones.GetReferenceRanges(dataTypeNames[r.DataTypeId], r.StartSortKey, r.PastEndSortKey), cancellationToken, referenceCountThreshold: referenceRows.Count > 500 && milestones.ReferenceMilestoneCount > 5000 ? processorCount : 1));
							}
						}

						// headword notes
						if (addHeadwordNoteMarkup && milestones.HeadwordMilestoneCount != 0)
						{
							// Maps database language ids back to milestone language names.
							// Languages unknown to the database are dropped.
							var languageNames = new Dictionary<int, string>();
							foreach (string language in milestones.HeadwordLanguages)
							{
								int? languageId = NotesDataUtility.TryGetLanguageId(mapper, language);
								if (languageId is object)
									languageNames[languageId.Value] = language;
							}

							if (languageNames.Keys.Count != 0)
							{
								// The layout matches the reference query: a null placeholder, then
								// the headword record columns, grouped by NoteId.
								var headwordRows = connection.Enumerate<(NoteRecord, NoteAnchorHeadwordRecord)>(@$"
										select {StringUtility.Join(selectFieldSet.Select(x => $"n.{x}"), ", ")}, null, hr.LanguageId, hr.FoldedHeadword, hr.NoteId
										from NoteAnchorHeadwords hr
										inner join Notes n on hr.NoteId = n.NoteId
										where hr.LanguageId in ({StringUtility.Join(languageNames.Keys.Select(x => InvariantConvert.ToInvariantString(x)), ", ")})
											and n.IsDeleted = 0 and n.IsTrashed = 0 and n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0);").GroupBy(r => r.Item2.NoteId).ToList();
								// This uses the same threshold rule as references, with the
								// headword counts: more than 500 groups and more than 5000
								// milestones.
								markups.AddRange(NotesMarkupUtility.GenerateMarkup(headwordRows, range, r => milestones.GetHeadwordRanges(languageNames[r.LanguageId], r.FoldedHeadword), cancellationToken, referenceCountThreshold: headwordRows.Count > 500 && milestones.HeadwordMilestoneCount > 5000 ? processorCount : 1));
							}
						}
					}

					// bible reference notes
					if (addBibleReferenceNoteMarkup)
					{
						// This first call gets only the current resource's corpora. If it returns
						// none, no corresponding markup is produced.
						var wordNumberCorpora = await m_digitalLibraryService.GetWordNumberCorporaAsync(new[] { resourceId }, cancellationToken).ConfigureAwait(false);
						if (wordNumberCorpora.TryGetValue(resourceId, out var currentCorpora))
						{
							var sw = Stopwatch.StartNew();
							// Finds every resource that has live text-range anchors in a current
							// version and keeps one ResourceVersionId per resource, the first one
							// seen. Resources already in m_versionsWithoutAnchors are left out.
							var resourceVersionIdsByResourceId = connection.Enumerate<ResourceVersionRecord>(@"
								select rv.ResourceId, rv.ResourceVersionId
								from Notes n
								inner join NoteAnchorTextRanges tr ON tr.NoteId = n.NoteId
								inner join ResourceVersions rv on rv.ResourceVersionId = tr.ResourceVersionId
								where n.IsDeleted = 0 and n.IsTrashed = 0 and n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0) and
									rv.IsCurrent;")
								.Where(x => !m_versionsWithoutAnchors.Contains(x.ResourceId))
								.DistinctBy(x => x.ResourceId)
								.ToDictionary(x => x.ResourceId, x => x.ResourceVersionId);
							Log.Info("Found {0} text range anchor resources. ({1}ms)", resourceVersionIdsByResourceId.Count, sw.ElapsedMilliseconds);
							sw = Stopwatch.StartNew();
							// wordNumberCorpora is reused here to hold the corpora of the anchored
							// resources, not the current one.
							wordNumberCorpora = await m_digitalLibraryService.GetWordNumberCorporaAsync(resourceVersionIdsByResourceId.Select(x => x.Key).ToList(), cancellationToken).ConfigureAwait(false);
							Log.Info("Found {0} corpora sets for {1} resources. ({2}ms)", wordNumberCorpora.Count, resourceVersionIdsByResourceId.Count, sw.ElapsedMilliseconds);
							// Resources that came back with no corpora are remembered, so later
							// calls leave them out of the dictionary above.
							m_versionsWithoutAnchors.UnionWith(resourceVersionIdsByResourceId.Keys.Where(x => !wordNumberCorpora.ContainsKey(x)));
							var intersectingResourceVersionIds = new List<long>();
							foreach (var corpus in wordNumberCorpora)
							{
								// A resource qualifies when it shares at least one corpus with the
								// current resource.
								if (corpus.Value.Intersect(currentCorpora).Any())
									intersectingResourceVersionIds.Add(resourceVersionIdsByResourceId[corpus.Key]);
							}

							if (intersectingResourceVersionIds.Count != 0)
							{
								sw = Stopwatch.StartNew();
								// Only anchors with a nonzero word number count are loaded, since
								// the others cannot be mapped through word numbers.
								var textRangeAnchors = connection.QueryNoCache<(string ResourceId, string ResourceVersion, long ResourceVersionId, int Offset, int PastEnd, int WordNumberCount, byte[] WordNumbers, NoteRecord NoteRecord)>(@$"
									select rv.ResourceId, rv.Version, rv.ResourceVersionId, tr.Offset, tr.PastEnd, tr.WordNumberCount, tr.WordNumbers, {selectFields}
									from Notes n
									inner join NoteAnchorTextRanges tr on tr.NoteId = n.NoteId
									inner join ResourceVersions rv on rv.ResourceVersionId = tr.ResourceVersionId
									where n.IsDeleted = 0 and n.IsTrashed = 0 and n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0) and
										rv.ResourceVersionId in ({StringUtility.Join(intersectingResourceVersionIds.Select(x => InvariantConvert.ToInvariantString(x)), ",")}) and tr.WordNumberCount != 0;");
								Log.Info("Found {0} text range anchors in {1} matching resources. ({2}ms)", textRangeAnchors.Count, intersectingResourceVersionIds.Count, sw.ElapsedMilliseconds);
								// This array runs parallel to textRangeAnchors by index. A null
								// entry means the set is still unresolved.
								var wordNumberSets = new WordNumberSet[textRangeAnchors.Count];
								bool hasMissingWordNumberSets = false;
								for (int i = 0; i < textRangeAnchors.Count; i++)
								{
									var textRangeAnchor = textRangeAnchors[i];
									// A stored word number blob is decoded here. The entry stays
									// null when there is no blob or it cannot be loaded.
									if (textRangeAnchor.WordNumbers is object)
										wordNumberSets[i] = m_digitalLibraryService.TryLoadWordNumberSet(textRangeAnchor.WordNumbers);
									if (wordNumberSets[i] is null)
										hasMissingWordNumberSets = true;
								}

								if (hasMissingWordNumberSets)
								{
									var unresolvedResourceIndexes = new List<(int Index, string ResourceId, string ResourceVersion, int Offset, int PastEnd, int WordNumberCount)>();
									// The cache is shared across calls, so reads and writes both
									// take this lock. Its key is (ResourceVersionId, Offset,
									// PastEnd).
									lock (m_wordNumberSetsToCache)
									{
										for (int i = 0; i < textRangeAnchors.Count; i++)
										{
											if (wordNumberSets[i] == null)
											{
												var textRangeAnchor = textRangeAnchors[i];
												var key = (textRangeAnchor.ResourceVersionId, textRangeAnchor.Offset, textRangeAnchor.PastEnd);
												if (m_wordNumberSetsToCache.TryGetValue(key, out var cachedWordNumberSet))
												{
													wordNumberSets[i] = cachedWordNumberSet;
												}
												else
												{
													unresolvedResourceIndexes.Add((i, textRangeAnchor.ResourceId, textRangeAnchor.ResourceVersion, textRangeAnchor.Offset, textRangeAnchor.PastEnd, textRangeAnchor.WordNumberCount));
												}
											}
										}
									}
									if (unresolvedResourceIndexes.Count != 0)
									{
										sw = Stopwatch.StartNew();
										// The service takes a length, so the code sends PastEnd -
										// Offset. Results are matched back to their anchors by
										// position in unresolvedResourceIndexes.
										var retrievedWordNumberSets = await m_digitalLibraryService.GetWordNumbersForTextRangesAsync(unresolvedResourceIndexes.Select(x => (x.ResourceId, x.ResourceVersion, x.Offset, x.PastEnd - x.Offset)).ToList(), cancellationToken).ConfigureAwait(false);
										Log.Info("Got {0} word number sets from {1} of {2} text range anchors. ({3}ms)", retrievedWordNumberSets.Count, unresolvedResourceIndexes.Count, textRangeAnchors.Count, sw.ElapsedMilliseconds);
										for (int i = 0; i < retrievedWordNumberSets.Count; i++)
										{
											int index = unresolvedResourceIndexes[i].Index;
											wordNumberSets[index] = retrievedWordNumberSets[i];
										}

										// Only cache if retrieved from the API, otherwise the LRU will just be made
										// up of the same anchor for each of its resource versions, poisoning the cache.
										lock (m_wordNumberSetsToCache)
										{
											for (int i = 0; i < retrievedWordNumberSets.Count; i++)
											{
												int index = unresolvedResourceIndexes[i].Index;
												var textRangeAnchor = textRangeAnchors[index];
												// Only sets whose word count is at most
												// c_maxCachedWordNumberCount are stored, which keeps
												// large sets out of the cache.
												if (textRangeAnchor.WordNumberCount <= c_maxCachedWordNumberCount)
												{
													var key = (textRangeAnchor.ResourceVersionId, textRangeAnchor.Offset, textRangeAnchor.PastEnd);
													m_wordNumberSetsToCache[key] = retrievedWordNumberSets[i];
													needsCacheSave = true;
												}
											}
										}
									}
								}

								sw = Stopwatch.StartNew();
								// Maps every anchor's word numbers into the current resource
								// version. The result at index i belongs to anchor i.
								var textRangeSetsFromWordNumbers = await m_digitalLibraryService.GetTextRangesForWordNumbersAsync(resourceId, resourceVersion, wordNumberSets, cancellationToken).ConfigureAwait(false);
								Log.Info("Got {0} text range sets from word numbers for {1} {2}. ({3}ms)", wordNumberSets.Length, resourceId, resourceVersion, sw.ElapsedMilliseconds);
								// Each text range found for anchor i is paired with that anchor's
								// note record.
								var textRangeMatches = textRangeSetsFromWordNumbers.SelectMany((r, i) => r.Select(x => (TextRange: x, textRangeAnchors[i].NoteRecord)));
								// The filter applies only when the range is narrower than the
								// whole resource. A request of (0, int.MaxValue) keeps every
								// match.
								if (range.Offset > 0 || range.Length < int.MaxValue - 1)
									textRangeMatches = textRangeMatches.Where(r => r.TextRange.Item1 < (long) range.Offset + range.Length && (long) r.TextRange.Item1 + r.TextRange.Item2 > range.Offset);
								// Each match is clipped to the range and flagged. For a range
								// (100, 50) and a match (90, 20), startsBefore is true, offset
								// becomes 100, the end of 110 stays within 150, and length is 10.
								markups.AddRange(
									from match in textRangeMatches
									let startsBefore = match.TextRange.Item1 < range.Offset
									let offset = startsBefore ? range.Offset : match.TextRange.Item1
									let endsAfter = (long) match.TextRange.Item1 + match.TextRange.Item2 > (long) range.Offset + range.Length
									let length = (int) ((endsAfter ? (long) range.Offset + range.Length : (long) match.TextRange.Item1 + match.TextRange.Item2) - offset)
									select (offset, length, match.NoteRecord, startsBefore, endsAfter));
							}
						}
					}
				}

				// One item past limit is taken only to detect more data. With next 0, limit 100
				// and 250 markups, the page holds 101 items, partial is true and Next becomes 100.
				var page = markups.Skip(next ?? 0).Take(limit + 1).ToList();
				bool partial = page.Count > limit;
				// Notes are keyed by NoteId, so each note is built once however many markups point
				// to it.
				var notes = noteFields != null ? new Dictionary<long, NoteDto>() : null;
				var markupsDto = new List<(int Offset, int Length, string NoteExternalId, bool StartsBefore, bool EndsAfter)>();
				foreach (var r in page.Take(limit))
				{
					// add note only once
					if (notes is object && !notes.ContainsKey(r.NoteRecord.NoteId))
						notes.Add(r.NoteRecord.NoteId, await NotesDataUtility.GetNoteFromRecordAsync(r.NoteRecord, m_userId, noteFields, mapper, cancellationToken).ConfigureAwait(false));
					markupsDto.Add((r.Offset, r.Length, r.NoteRecord.ExternalId, r.StartsBefore, r.EndsAfter));
				}

				// if specifically requested, add text range lookups for anchored notes
				if (notes is object && Core.NotesCoreUtility.ShouldGetTextRangeLookupsForNotes(noteFields, anchorSettings))
				{
					var textRangeLookupsByNoteId = new Dictionary<long, List<(int AnchorIndex, NoteAnchorTextRangeLookupDto Lookup)>>();
					GetTextRangeLookupsForNotes(connection, notes.Keys.ToSet(), textRangeLookupsByNoteId, anchorSettings);
					foreach (var kvp in notes)
						Core.NotesCoreUtility.ApplyTextRangeLookupsForNotes(textRangeLookupsByNoteId, kvp.Key, kvp.Value);
				}

				// The event is raised only after all cache writes for this call have been made.
				if (needsCacheSave)
					NeedsCacheSave.Raise(this);

				// Next is null when no item was found past the page.
				return new GetNotesMarkupResponse { Markups = markupsDto, Notes = notes?.Values.ToList(), Next = partial ? (next ?? 0) + limit : (int?) null, Partial = partial };
			}
		}
	}
}
