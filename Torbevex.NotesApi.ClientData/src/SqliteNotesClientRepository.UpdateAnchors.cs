/*
 * Rebuilds the derived anchor index rows for notes queued in NeedsAnchorUpdateNotes with a
 * positive RefCount, optionally limited to given note ids and to one partition of note ids. It
 * reads each queued note's anchors and collects their text ranges. It finds the current version of
 * each referenced resource, first in ResourceVersions and then from the digital library service,
 * and converts the text ranges in batches of 500. It then builds per-note text range, reference
 * milestone, headword and facet reference records plus summary anchor columns in memory. A single
 * transaction replaces each note's rows, updates Notes, and decrements or clears its queue entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.Data;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Libronix.Globalization;
using Libronix.Utility;
using Libronix.Utility.Logging;
using Newtonsoft.Json.Linq;
using Libronix.Utility.Invariant;

namespace Torbevex.NotesApi.ClientData
{
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>, IFacilitySyncClientRepository2<SyncItemDto>, IFacilitySyncClientRepository<SyncItemDto>, INotesCommonRepository, IDisposable
	{
		/// <summary>
		/// Returns how many queued notes were processed, deleted notes included. A null NoteIds
		/// means every queued note is eligible, while an empty collection returns 0 before any
		/// connection is opened.
		/// </summary>
		public async Task<int> UpdateAnchorsAsync(UpdateAnchorsRepositorySettings settings, CancellationToken cancellationToken)
		{
			// no need to get anchor updates if we were asked for no notes
			var noteIds = settings.NoteIds;
			if (noteIds != null && noteIds.Count == 0)
				return 0;

			// For example, a partition count of 4 with index 1 keeps only notes whose NoteId % 4
			// equals 1, and a count of 1 adds no partition condition.
			var (partitionIndex, partitionCount) = settings.GetPartitionRange();

			using (var connector = OpenConnector())
			{
				await VerifyDataTypePreferencesAsync(connector, cancellationToken).ConfigureAwait(false);
				// The mapper is passed to each NotesDataUtility Get...Id call below, which turns
				// strings such as resource ids, input ids, data type names and languages into the
				// integer ids stored in the anchor rows and Notes columns.
				var mapper = CreateNotesDataMapper(connector);

				var noteAnchorDatas = new List<NoteAnchorData>();

				var whereConditions = new List<string>();
				if (noteIds != null)
					whereConditions.Add("n.NoteId in (" + noteIds.Select(x => x.ToInvariantString()).Join(", ") + ")");
				if (partitionCount != 1)
					whereConditions.Add($"n.NoteId % {partitionCount} = {partitionIndex}");
				whereConditions.Add("u.RefCount > 0");

				// Deleted notes get null anchors rather than being filtered out, so they still
				// produce a NoteAnchorData with empty record lists. Their old anchor rows are then
				// deleted, their summary columns set to null, and their queue count decremented.
				var notesNeedingUpdate = connector.EnumerateNoCache<(long NoteId, bool IsDeleted, string? AnchorsJson, int RefCount)>(@"
					select n.NoteId, n.IsDeleted, n.AnchorsJson, u.RefCount
					from Notes n
					inner join NeedsAnchorUpdateNotes u on u.NoteId = n.NoteId
					where " + whereConditions.Join(" and ") + $";")
					.Select(x => (x.NoteId, Anchors: x.IsDeleted ? null : NotesDataUtility.MapToNoteAnchors(x.AnchorsJson), x.RefCount))
					.ToList();

				// Text ranges from all notes are gathered into one list, so resource versions and
				// conversions are fetched once for the whole run rather than once per note.
				var anchorTextRanges = notesNeedingUpdate
					.Where(x => x.Anchors != null)
					.SelectMany(x => x.Anchors!)
					.Select(x => x.TextRange)
					.WhereNotNull()
					.ToList();

				var resourceIds = anchorTextRanges
					.Select(x => x.ResourceId)
					.Distinct()
					.ToList();

				// Keyed by ResourceId and holding the IsCurrent version row; Add assumes each
				// resource has at most one current row.
				var resourceVersionRecords = new Dictionary<string, ResourceVersionRecord>();
				if (resourceIds.Count != 0)
				{
					// Resource ids are quoted through EscapeSqlString because they are strings
					// embedded in the SQL text.
					var getCurrentResourceVersionsSql = $@"
						select ResourceVersionId, ResourceId, Version
						from ResourceVersions
						where ResourceId in ({resourceIds.Select(EscapeSqlString).Join(", ")}) and IsCurrent;";

					foreach (var resourceVersionRecord in connector.EnumerateNoCache<ResourceVersionRecord>(getCurrentResourceVersionsSql))
						resourceVersionRecords.Add(resourceVersionRecord.ResourceId, resourceVersionRecord);
				}

				// Resources with no current version stored locally are asked of the digital
				// library service, and any versions it returns are saved through
				// DoSetCurrentResourceVersions before being read back.
				var resourceIdsWithoutCurrentVersions = resourceIds.Where(x => !resourceVersionRecords.ContainsKey(x)).ToList();
				if (resourceIdsWithoutCurrentVersions.Count != 0)
				{
					var resourceVersions = await m_digitalLibraryService.GetResourceVersionsAsync(resourceIdsWithoutCurrentVersions, cancellationToken).ConfigureAwait(false);
					if (resourceVersions.Count != 0)
						DoSetCurrentResourceVersions(connector, resourceVersions, cancellationToken);
				}

				if (resourceIdsWithoutCurrentVersions.Count != 0)
				{
					// Only the previously missing ids are queried again. Ids the service did not
					// return stay absent from the dictionary, so their text ranges get no
					// conversion request.
					var getCurrentResourceVersionsSql = $@"
						select ResourceVersionId, ResourceId, Version
						from ResourceVersions
						where ResourceId in ({resourceIdsWithoutCurrentVersions.Select(EscapeSqlString).Join(", ")}) and IsCurrent;";

					foreach (var resourceVersionRecord in connector.EnumerateNoCache<ResourceVersionRecord>(getCurrentResourceVersionsSql))
						resourceVersionRecords.Add(resourceVersionRecord.ResourceId, resourceVersionRecord);
				}

				// Each request is paired with the anchor text range it came from, so a batch's
				// results can be matched back to the anchor by position.
				var textRangeRequests = new List<(NoteAnchorTextRangeDto AnchorTextRange, TextRangeRequest TextRangeRequest)>();
				foreach (var anchorTextRange in anchorTextRanges)
				{
					var resourceId = anchorTextRange.ResourceId;
					var resourceVersionRecord = resourceVersionRecords.GetValueOrDefault(resourceId);
					// With no current version for the resource there is nothing to convert
					// against; the note loop later stores this range with offsets of -1.
					if (resourceVersionRecord == null)
						continue;

					// A non-negative Offset is sent as an indexed position with its length and
					// indexed version. Otherwise the range's Saved form is sent, and a range with
					// neither is logged and left unconverted.
					if (anchorTextRange.Offset >= 0)
					{
						textRangeRequests.Add((anchorTextRange, new TextRangeRequest
						{
							ResourceId = resourceId,
							ResourceVersion = resourceVersionRecord.Version,
							IndexedOffset = anchorTextRange.Offset,
							IndexedLength = anchorTextRange.Length,
							IndexedVersion = anchorTextRange.Version,
							InputId = anchorTextRange.InputId
						}));
					}
					else if (anchorTextRange.Saved != null)
					{
						textRangeRequests.Add((anchorTextRange, new TextRangeRequest
						{
							ResourceId = resourceId,
							ResourceVersion = resourceVersionRecord.Version,
							Saved = anchorTextRange.Saved,
							InputId = anchorTextRange.InputId
						}));
					}
					else
					{
						Log.Error("Unexpected text range anchor: {0}", anchorTextRange);
					}
				}

				// Keyed by the text range object taken from the anchors, which is the same object
				// the note loop later looks up for each anchor.
				var textRangeResponses = new Dictionary<NoteAnchorTextRangeDto, TextRangeResponse>();
				// convert text ranges in batches; even though ltrcrsvrd handles batching internally, sending them in batches is faster overall
				foreach (var textRangeRequestBatch in textRangeRequests.EnumerateBatches(500))
				{
					var getTextRangeBatchResult = await m_digitalLibraryService.GetTextRangeBatchAsync(
						textRangeRequestBatch.Select(x => x.TextRangeRequest).ToList(), cancellationToken).ConfigureAwait(false);
					if (getTextRangeBatchResult.IsSuccess)
					{
						// Result i is assumed to belong to request i of the same batch. A failed
						// item is logged and gets no entry, so its anchor falls back to the
						// unconverted record.
						for (int i = 0; i < textRangeRequestBatch.Count; i++)
						{
							var getTextRangeResult = getTextRangeBatchResult.Value![i];
							if (getTextRangeResult.IsSuccess)
							{
								textRangeResponses.Add(textRangeRequestBatch[i].AnchorTextRange, getTextRangeResult.Value!);
							}
							else
							{
								Log.Error("Unable to convert text range {0}: {1}", textRangeRequestBatch[i].TextRangeRequest, getTextRangeResult.Error);
							}
						}
					}
					else
					{
						// A failed batch logs once, and all up to 500 of its ranges fall back to
						// unconverted records.
						Log.Error("Unable to convert any text range: {0}", getTextRangeBatchResult.Error);
					}
				}

				foreach (var noteNeedingUpdate in notesNeedingUpdate)
				{
					// Nothing has been written yet, so cancelling here leaves the database
					// untouched.
					cancellationToken.ThrowIfCancellationRequested();
					var noteId = noteNeedingUpdate.NoteId;
					// RefCount is kept as read, so the later decrement subtracts only what this
					// run saw. For example, if the row was 2 when read and became 3 meanwhile, it
					// ends at 1 and the note stays queued.
					var noteAnchorData = new NoteAnchorData { NoteId = noteId, RefCount = noteNeedingUpdate.RefCount };
					noteAnchorDatas.Add(noteAnchorData);
					noteAnchorData.TextRangeRecords = new List<NoteAnchorTextRangeRecord>();
					noteAnchorData.ReferenceRecords = new List<NoteAnchorReferenceRecord>();
					noteAnchorData.HeadwordRecords = new List<NoteAnchorHeadwordRecord>();
					noteAnchorData.FacetReferenceRecords = new List<NoteAnchorFacetReferenceRecord>();

					var anchors = noteNeedingUpdate.Anchors;
					if (anchors != null)
					{
						// anchorIndex is the anchor's position in the note's anchor list and is
						// stored on every row the anchor produces.
						for (int anchorIndex = 0; anchorIndex < anchors.Count; anchorIndex++)
						{
							var anchor = anchors[anchorIndex];
							string? facetReference = null;
							{
								var textRange = anchor.TextRange;
								if (textRange != null)
								{
									var resourceId = textRange.ResourceId;
									var resourceIdId = NotesDataUtility.GetResourceIdId(mapper, resourceId);
									// Int32.MinValue marks a version id not yet resolved, and -1
									// offsets mark a range that was not converted.
									var textRangeRecord = new NoteAnchorTextRangeRecord
									{
										ResourceIdId = resourceIdId,
										ResourceVersionId = Int32.MinValue,
										Offset = -1,
										PastEnd = -1,
										NoteId = noteId,
										AnchorIndex = anchorIndex,
									};

									string? textRangeReference = null;
									var textRangeResponse = textRangeResponses.GetValueOrDefault(textRange);
									if (textRangeResponse != null)
									{
										// A response exists only for ranges whose resource had a
										// version record, so this dictionary lookup finds an
										// entry.
										textRangeRecord.ResourceVersionId = resourceVersionRecords[resourceId].ResourceVersionId;
										textRangeRecord.Offset = textRangeResponse.IndexedOffset.GetValueOrDefault();
										// PastEnd is exclusive: an indexed offset of 120 with
										// length 15 gives 135. Missing values count as 0.
										textRangeRecord.PastEnd = textRangeResponse.IndexedOffset.GetValueOrDefault() + textRangeResponse.IndexedLength.GetValueOrDefault();
										textRangeReference = textRangeResponse.Reference;
									}

									// When conversion did not succeed, the record gets the id
									// GetResourceVersionId returns for this resource and the fixed
									// "1970-01-01T00:00:00Z" string, while its offsets stay at -1.
									if (textRangeRecord.ResourceVersionId == Int32.MinValue)
										textRangeRecord.ResourceVersionId = NotesDataUtility.GetResourceVersionId(mapper, resourceId, "1970-01-01T00:00:00Z");

									// add text range
									noteAnchorData.TextRangeRecords.Add(textRangeRecord);

									// set overall anchor resource ID if not set
									if (noteAnchorData.AnchorResourceIdId == null)
										noteAnchorData.AnchorResourceIdId = resourceIdId;

									// set overall anchor input ID if not set
									if (textRange.InputId is string inputId && noteAnchorData.AnchorInputIdId == null)
										noteAnchorData.AnchorInputIdId = NotesDataUtility.GetInputIdId(mapper, inputId);

									// The converted range's reference becomes the facet reference
									// only if it has milestones. A Reference anchor with
									// milestones further down replaces it.
									if (textRangeReference is string reference)
									{
										// get reference milestones
										var referenceMilestones = await m_digitalLibraryService.GetReferenceMilestonesAsync(reference, cancellationToken).ConfigureAwait(false);
										if (referenceMilestones.Count != 0)
										{
											// set anchor facet reference
											facetReference = reference;
										}
									}
								}
							}

							// if reference available
							if (anchor.Reference is NoteAnchorReferenceDto reference2)
							{
								// get and store reference milestones
								var referenceMilestones = await m_digitalLibraryService.GetReferenceMilestonesAsync(reference2.Raw, cancellationToken).ConfigureAwait(false);
								// A reference with no milestones adds no rows and does not set the
								// facet reference.
								if (referenceMilestones.Count != 0)
								{
									// GetDataTypeId has to be done outside the query loop
									var dataTypeNames = referenceMilestones.Select(x => x.Name).Distinct().ToList();
									var dataTypeIds = new Dictionary<string, int>();
									foreach (var milestoneName in dataTypeNames)
										dataTypeIds[milestoneName] = NotesDataUtility.GetDataTypeId(mapper, milestoneName);

									foreach (var referenceMilestone in referenceMilestones)
									{
										noteAnchorData.ReferenceRecords.Add(new NoteAnchorReferenceRecord
										{
											DataTypeId = dataTypeIds[referenceMilestone.Name],
											StartSortKey = referenceMilestone.StartSortKey,
											PastEndSortKey = referenceMilestone.PastEndSortKey,
											NoteId = noteId,
											AnchorIndex = anchorIndex
										});
									}

									// set anchor facet reference
									facetReference = reference2.Raw;
								}
							}

							// store anchor facet reference
							if (facetReference != null)
							{
								// At most one facet reference record is written per anchor,
								// holding its data type, Bible book number and the sort key
								// computed with the preferred Bible data types.
								var noteAnchorFacetReferenceRecord = new NoteAnchorFacetReferenceRecord
								{
									NoteId = noteId,
									AnchorIndex = anchorIndex,
									DataTypeId = NotesDataUtility.GetDataTypeId(mapper, NotesCoreUtility.GetAnchorDataTypeName(facetReference)),
									BibleBook = NotesCoreUtility.GetBibleBookNumber(facetReference),
									SortKey = await m_digitalLibraryService.GetReferenceSortKeyAsync(facetReference, m_dataTypePreferences.BibleDataTypes, cancellationToken).ConfigureAwait(false),
									Reference = facetReference,
								};

								noteAnchorData.FacetReferenceRecords.Add(noteAnchorFacetReferenceRecord);

								// set overall anchor data type if not set
								if (noteAnchorData.AnchorDataTypeId == null)
								{
									// The first anchor with a facet reference sets both the note's
									// anchor data type and Bible book. Later anchors only add
									// rows.
									noteAnchorData.AnchorDataTypeId = noteAnchorFacetReferenceRecord.DataTypeId;
									noteAnchorData.AnchorBibleBook = noteAnchorFacetReferenceRecord.BibleBook;
								}
							}

							if (anchor.Headword is NoteAnchorHeadwordDto headword)
							{
								var languageId = NotesDataUtility.GetLanguageId(mapper, headword.Language);

								// Headwords are stored case-folded, so matching on FoldedHeadword
								// ignores case differences.
								noteAnchorData.HeadwordRecords.Add(new NoteAnchorHeadwordRecord
								{
									LanguageId = languageId,
									FoldedHeadword = headword.Text.FoldCase(),
									NoteId = noteId,
									AnchorIndex = anchorIndex
								});

								// set note language if not set
								if (noteAnchorData.AnchorLanguageId == null)
									noteAnchorData.AnchorLanguageId = languageId;
							}

							// Template and key are set together from the first workflow anchor, so
							// they always come from the same anchor.
							if (anchor.Workflow is NoteAnchorWorkflowDto workflow)
							{
								// track workflow
								if (noteAnchorData.AnchorWorkflowTemplateIdId == null)
								{
									noteAnchorData.AnchorWorkflowTemplateIdId = NotesDataUtility.GetWorkflowTemplateIdId(mapper, workflow.TemplateId);
									noteAnchorData.AnchorWorkflowKeyId = NotesDataUtility.GetWorkflowKeyId(mapper, workflow.WorkflowKey);
								}
							}

							if (anchor.Guide is NoteAnchorGuideDto guide)
							{
								// track guide
								if (noteAnchorData.AnchorGuideSectionId == null)
								{
									// Only the first guide anchor's section is kept for the note.
									noteAnchorData.AnchorGuideSectionId = NotesDataUtility.GetGuideSectionId(mapper, guide.Section);
								}
							}
						}
					}
				}

				// All notes are written in one transaction. If cancellation throws inside this
				// block, CommitTransaction is never reached.
				using (connector.BeginTransaction())
				{
					foreach (var noteAnchorData in noteAnchorDatas)
					{
						cancellationToken.ThrowIfCancellationRequested();
						var noteId = noteAnchorData.NoteId;

						// Deleting all four child tables before inserting makes this a full
						// replace, so anchors removed from a note leave no stale rows.
						connector.Execute(@"
							delete from NoteAnchorTextRanges
							where NoteId = @NoteId;

							delete from NoteAnchorReferences
							where NoteId = @NoteId;

							delete from NoteAnchorHeadwords
							where NoteId = @NoteId;

							delete from NoteAnchorFacetReferences
							where NoteId = @NoteId;", ("NoteId", noteId));

						foreach (var textRangeRecord in noteAnchorData.TextRangeRecords)
						{
							connector.Execute(@"
								insert into NoteAnchorTextRanges (ResourceIdId, ResourceVersionId, Offset, PastEnd, NoteId, AnchorIndex)
								values (@ResourceIdId, @ResourceVersionId, @Offset, @PastEnd, @NoteId, @AnchorIndex);",
								("ResourceIdId", textRangeRecord.ResourceIdId),
								("ResourceVersionId", textRangeRecord.ResourceVersionId),
								("Offset", textRangeRecord.Offset),
								("PastEnd", textRangeRecord.PastEnd),
								("NoteId", textRangeRecord.NoteId),
								("AnchorIndex", textRangeRecord.AnchorIndex));
						}

						foreach (var referenceRecord in noteAnchorData.ReferenceRecords)
						{
							connector.Execute(@"
								insert into NoteAnchorReferences (DataTypeId, StartSortKey, PastEndSortKey, NoteId, AnchorIndex)
								values (@DataTypeId, @StartSortKey, @PastEndSortKey, @NoteId, @AnchorIndex);",
								("DataTypeId", referenceRecord.DataTypeId),
								("StartSortKey", referenceRecord.StartSortKey),
								("PastEndSortKey", referenceRecord.PastEndSortKey),
								("NoteId", referenceRecord.NoteId),
								("AnchorIndex", referenceRecord.AnchorIndex));
						}

						foreach (var headwordRecord in noteAnchorData.HeadwordRecords)
						{
							connector.Execute(@"
								insert into NoteAnchorHeadwords (LanguageId, FoldedHeadword, NoteId, AnchorIndex)
								values (@LanguageId, @FoldedHeadword, @NoteId, @AnchorIndex);",
								("LanguageId", headwordRecord.LanguageId),
								("FoldedHeadword", headwordRecord.FoldedHeadword),
								("NoteId", headwordRecord.NoteId),
								("AnchorIndex", headwordRecord.AnchorIndex));
						}

						foreach (var facetReferenceRecord in noteAnchorData.FacetReferenceRecords)
						{
							connector.Execute(@"
								insert into NoteAnchorFacetReferences (NoteId, AnchorIndex, DataTypeId, BibleBook, SortKey, Reference)
								values (@NoteId, @AnchorIndex, @DataTypeId, @BibleBook, @SortKey, @Reference);",
								("NoteId", facetReferenceRecord.NoteId),
								("AnchorIndex", facetReferenceRecord.AnchorIndex),
								("DataTypeId", facetReferenceRecord.DataTypeId),
								("BibleBook", facetReferenceRecord.BibleBook),
								("SortKey", facetReferenceRecord.SortKey),
								("Reference", facetReferenceRecord.Reference));
						}

						// Summary columns that no anchor set are written as null. The queue row is
						// decremented by the RefCount read earlier and removed once it reaches
						// zero or below.
						connector.Execute(@"
							update Notes set
								AnchorDataTypeId = @AnchorDataTypeId,
								AnchorBibleBook = @AnchorBibleBook,
								AnchorLanguageId = @AnchorLanguageId,
								AnchorResourceIdId = @AnchorResourceIdId,
								AnchorWorkflowTemplateIdId = @AnchorWorkflowTemplateIdId,
								AnchorWorkflowKeyId = @AnchorWorkflowKeyId,
								AnchorGuideSectionId = @AnchorGuideSectionId,
								AnchorInputIdId = @AnchorInputIdId
							where NoteId = @NoteId;

							update NeedsAnchorUpdateNotes set RefCount = RefCount - @RefCount where NoteId = @NoteId;
							delete from NeedsAnchorUpdateNotes where NoteId = @NoteId and RefCount <= 0;
							",
							("NoteId", noteId),
							("RefCount", noteAnchorData.RefCount),
							("AnchorDataTypeId", noteAnchorData.AnchorDataTypeId),
							("AnchorBibleBook", noteAnchorData.AnchorBibleBook),
							("AnchorLanguageId", noteAnchorData.AnchorLanguageId),
							("AnchorResourceIdId", noteAnchorData.AnchorResourceIdId),
							("AnchorWorkflowTemplateIdId", noteAnchorData.AnchorWorkflowTemplateIdId),
							("AnchorWorkflowKeyId", noteAnchorData.AnchorWorkflowKeyId),
							("AnchorGuideSectionId", noteAnchorData.AnchorGuideSectionId),
							("AnchorInputIdId", noteAnchorData.AnchorInputIdId));
					}

					connector.CommitTransaction();
					// The event is raised only after a successful commit, and only when at least
					// one note was processed.
					if (noteAnchorDatas.Count != 0)
						AnchorsUpdated.Raise(this);
				}

				// The count covers every queued note read, including deleted notes and notes whose
				// conversions failed.
				return noteAnchorDatas.Count;
			}
		}
	}
}
