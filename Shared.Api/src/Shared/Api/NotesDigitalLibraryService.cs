/*
 * Bridges note features to the local digital library. It asks the resources API for milestones in
 * an indexed range and turns their references and headwords into sort-key data, turns raw
 * references into milestones or a binary sort key, validates or flattens rich-text XML, looks up
 * installed resource versions, and resolves text ranges in batches. Bible references are recorded
 * both in their own data type and, when they can be converted, in the data type chosen for their
 * book. Every method that reaches outside shares the two fields set by the internal constructor.
 * The word-number and data-type preference members return empty results or throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.NotesApi.Core;
using Torbevex.ResourcesApi.v1;
using Libronix.DataTypes;
using Libronix.DataTypes.Bible;
using Libronix.DigitalLibrary;
using Libronix.DigitalLibrary.RichText;
using Libronix.RichText;
using Libronix.RichText.Conversions;
using Libronix.Utility;
using Libronix.Utility.Json;
using Libronix.Utility.Threading;
using Shared.Api.Lorvinix;

namespace Shared.Api
{
	public sealed class NotesDigitalLibraryService : INotesDigitalLibraryService
	{
		public async Task<MilestonesData> GetMilestonesAsync(string resourceId, string resourceVersion, int indexedOffset, int indexedLength, CancellationToken cancellationToken)
		{
			var milestones = new MilestonesDataBuilder();

			var milestonesResponse = await m_resourcesApi.GetMilestonesInRangeAsync(new GetMilestonesInRangeRequestDto
			{
				ResourceId = resourceId,
				IndexedLength = indexedLength,
				IndexedOffset = indexedOffset,
			}, cancellationToken);
			// A failed call or a response with no milestone list yields empty milestone data
			// rather than an error.
			if (!milestonesResponse.IsSuccess || milestonesResponse?.Value?.Milestones == null)
				return milestones.Build();

			foreach (var milestone in milestonesResponse.Value.Milestones)
			{
				foreach (var milestoneReference in milestone.References)
				{
					var reference = DataTypeManager.Instance.LoadReference(milestoneReference);
					// Offset and length are read with .Value, so each milestone is expected to
					// carry both; every reference is first recorded under the milestone's own data
					// type.
					milestones.AddReference(milestone.IndexedOffset.Value, milestone.IndexedLength.Value, milestone.DataType,
						reference.GetStartSortKey(), reference.GetPastEndSortKey(), reference.IsRange);

					if (reference is BibleReference br)
					{
						var bibleDataTypeName = NotesCoreUtility.GetBibleDataTypeNameForBibleBook(br.FirstBook.Book.CanonicalNumber);

						// When the milestone is already in the book's Bible data type, conversion
						// is skipped so the same range is not recorded twice.
						if (milestone.DataType != bibleDataTypeName)
						{
							var bibleDataType = DataTypeManager.Instance.DataTypes.GetValueOrDefault(bibleDataTypeName);
							if (bibleDataType != null && br.CanConvertTo(bibleDataType))
							{
								// One reference may convert into several, and each is recorded
								// against the same milestone span.
								foreach (var convertedReference in br.ConvertTo(bibleDataType))
								{
									milestones.AddReference(milestone.IndexedOffset.Value, milestone.IndexedLength.Value, bibleDataTypeName,
										convertedReference.GetStartSortKey(), convertedReference.GetPastEndSortKey(), convertedReference.IsRange);
								}
							}
						}
					}
				}

				foreach (var headword in milestone.Headwords)
				{
					// Headwords are case-folded before storage so later matching ignores case.
					milestones.AddHeadword(milestone.IndexedOffset.Value, milestone.IndexedLength.Value, milestone.HeadwordLanguage, StringUtility.FoldCase(headword));
				}
			}

			return milestones.Build();
		}

		public async Task<string> GetBestAnchorDataTypeReferenceAsync(IReadOnlyList<Torbevex.NotesApi.v1.NoteAnchorDto> anchors, CancellationToken cancellationToken) =>
			throw new NotSupportedException();

		/// <summary>
		/// Returns the reference in its native data type, followed by its conversions into the
		/// book's Bible data type when those differ and conversion is possible. An unparseable
		/// string gives an empty list.
		/// </summary>
		public async Task<IReadOnlyList<ReferenceMilestoneData>> GetReferenceMilestonesAsync(string rawReference, CancellationToken cancellationToken)
		{
			var milestones = new List<ReferenceMilestoneData>();

			var reference = DataTypeUtility.TryLoadReference(rawReference);
			if (reference != null)
			{
				milestones.Add(new ReferenceMilestoneData { Name = reference.DataType.Name, StartSortKey = reference.GetStartSortKey(), PastEndSortKey = reference.GetPastEndSortKey() });

				var nativeTypeName = reference.DataType.Name;

				// The book number comes from the raw string, so a non-Bible reference yields null
				// here and only its native entry is returned.
				var bookNumber = NotesCoreUtility.GetBibleBookNumber(rawReference);
				var bibleDataTypeName = bookNumber != null ? NotesCoreUtility.GetBibleDataTypeNameForBibleBook(bookNumber.Value) : null;
				DataType bibleDataType = bibleDataTypeName != null ? DataTypeManager.Instance.DataTypes.GetValueOrDefault(bibleDataTypeName) : null;

				if (bibleDataType != null && nativeTypeName != bibleDataTypeName && reference.CanConvertTo(bibleDataType))
				{
					milestones.AddRange(reference.ConvertTo(bibleDataType).Select(convertedReference =>
						new ReferenceMilestoneData { Name = convertedReference.DataType.Name, StartSortKey = convertedReference.GetStartSortKey(), PastEndSortKey = convertedReference.GetPastEndSortKey() }));
				}
			}

			return milestones;
		}

		/// <summary>
		/// For a Bible reference the key starts with the byte 176 + i, where i is the first target
		/// type that either is the native type or accepts a conversion. Keys therefore group by
		/// that preference before comparing positions. Example: with targets [A, B], a reference
		/// native to B that cannot convert to A stops at i = 1 and writes 177 followed by its own
		/// sort key. If it matches and converts to neither, i = 2 and it writes 178, a name suffix,
		/// a zero byte and its native key.
		/// </summary>
		public async Task<byte[]> GetReferenceSortKeyAsync(string rawReference, IReadOnlyList<string> bibleDataTypeNames, CancellationToken cancellationToken)
		{
			var reference = DataTypeUtility.TryLoadReference(rawReference);
			if (reference == null)
				return null;

			using (var stream = new MemoryStream())
			using (var writer = new BinaryWriter(stream))
			{
				if (reference is BibleReference)
				{
					var nativeTypeName = reference.DataType.Name;

					// At most eight caller types are kept, the defaults are appended and
					// duplicates are removed, so caller order wins. A null list uses the defaults
					// alone.
					var targetDataTypeNames = bibleDataTypeNames?.Take(8).Concat(NotesCoreUtility.DefaultBibleDataTypeNames).Distinct().ToList()
						?? NotesCoreUtility.DefaultBibleDataTypeNames;

					// The loop deliberately runs one step past the last target, and that extra
					// index is the fallback bucket that always breaks out of the loop.
					for (var i = 0; i <= targetDataTypeNames.Count; i++)
					{
						// The native-type check comes before conversion, so a reference already in
						// a listed type keeps its own key unconverted.
						if (i == targetDataTypeNames.Count || targetDataTypeNames[i] == nativeTypeName)
						{
							writer.Write((byte) (176 + i));
							if (i == targetDataTypeNames.Count)
							{
								// Past the final target, the UTF-8 bytes of the native type name
								// after its first six characters and a zero terminator sit
								// between the prefix and the sort key, so unlisted versions sort
								// apart from each other.
								if (nativeTypeName.Length > 6)
									writer.Write(Encoding.UTF8.GetBytes(nativeTypeName.Substring(6)));
								writer.Write((byte) 0);
							}
							writer.Write(reference.GetSortKey());
							break;
						}

						var targetDataType = DataTypeManager.Instance.DataTypes.GetValueOrDefault(targetDataTypeNames[i]);
						if (targetDataType != null && reference.CanConvertTo(targetDataType))
						{
							// Only the first converted reference contributes to the key, even when
							// conversion yields several.
							var convertedReference = reference.ConvertTo(targetDataType).FirstOrDefault();
							if (convertedReference != null)
							{
								writer.Write((byte) (176 + i));
								writer.Write(convertedReference.GetSortKey());
								break;
							}
						}
					}
				}
				else
				{
					// References outside the Bible get their raw sort key with no prefix byte.
					writer.Write(reference.GetSortKey());
				}

				writer.Flush();
				// The Bible branch always writes a prefix, so an empty stream arises only from an
				// empty non-Bible key, and it is reported as null.
				return stream.Length == 0 ? null : stream.ToArray();
			}
		}

		/// <summary>
		/// Only FormatException and ArgumentException become a failure result carrying the message.
		/// Any other exception propagates to the caller.
		/// </summary>
		public async Task<ServiceResult> ValidateRichTextXmlAsync(string xml, CancellationToken cancellationToken)
		{
			try
			{
				var richTextContainer = DigitalLibraryRichText.CreateContainer(xml);
				RichTextValidator.Validate(richTextContainer.Elements);
				return ServiceResult.Success();
			}
			catch (Exception x) when (x is FormatException || x is ArgumentException)
			{
				return ServiceResult.Failure(new ServiceErrorDto
				{
					Message = StringUtility.FormatInvariant("Exception thrown while validating rich text. Message: {0}", x.Message),
				});
			}
		}

		public async Task<string> ConvertRichTextXmlToPlainTextAsync(string xml, CancellationToken cancellationToken)
		{
			var richTextContainer = DigitalLibraryRichText.Serializer.ReadRichTextFromXml(xml);
			var plainText = RichTextToPlainText.Convert(richTextContainer, WorkState.FromCancellationToken(cancellationToken));
			// This turns a cancelled conversion into an OperationCanceledException instead of a
			// returned string.
			cancellationToken.ThrowIfCancellationRequested();
			return plainText;
		}

		public async Task<IReadOnlyList<(string ResourceId, string ResourceVersion)>> GetResourceVersionsAsync(IReadOnlyList<string> resourceIds, CancellationToken cancellationToken)
		{
			var results = new List<(string, string)>(resourceIds.Count);

			foreach (var resourceId in resourceIds)
			{
				// Resources that do not open or have no version are left out, so the result can be
				// shorter than the input and is not aligned by index.
				var resource = m_resourceManager.OpenResource(resourceId);
				var version = resource?.Version;

				if (version != null)
					results.Add((resourceId, version));
			}

			return results;
		}

		/// <summary>
		/// Produces exactly one result per item, in order, and the outer result is always success.
		/// An unresolvable item becomes a not-found entry, and an item whose stored version
		/// predates the installed one becomes service-unavailable. Cancellation is checked before
		/// each item.
		/// </summary>
		public async Task<ServiceResult<IReadOnlyList<ServiceResult<TextRangeResponse>>>> GetTextRangeBatchAsync(IReadOnlyList<TextRangeRequest> items, CancellationToken cancellationToken)
		{
			var results = new List<ServiceResult<TextRangeResponse>>();

			for (var index = 0; index < items.Count; index++)
			{
				cancellationToken.ThrowIfCancellationRequested();
				var item = items[index];
				var (textRangeResponse, retriableFailure) = await DoItem(item);
				if (textRangeResponse != null)
				{
					results.Add(ServiceResult.Success(textRangeResponse));
				}
				else if (!retriableFailure)
				{
					results.Add(ServiceResult.Failure(ServiceErrors.CreateNotFound("Failed to open text range: " + JsonUtility.ToJson(item))));
				}
				else
				{
					results.Add(ServiceResult.Failure(ServiceErrors.CreateServiceUnavailable("Offline upgrade failed.")));
				}
			}

			return ServiceResult.Success<IReadOnlyList<ServiceResult<TextRangeResponse>>>(results);

			// Returns either a response with false, or a null response with a flag saying whether
			// a later retry could succeed.
			async Task<(TextRangeResponse TextRangeResponse, bool RetriableFailure)> DoItem(TextRangeRequest item)
			{
				// Anything that fails to open or is not a LorvinixResource counts as a permanent
				// failure.
				if (!(m_resourceManager.OpenResource(item.ResourceId) is LorvinixResource resource))
					return (default, false);

				ResourceTextRange textRange = null;

				// Lifted comparisons on null offsets or lengths are false, so such items fall
				// through to the saved text range.
				if (item.IndexedOffset >= 0 && item.IndexedLength >= 0)
				{
					// A matching version is used directly. Otherwise the versioned offset is
					// mapped when the resource supports it. Failing that, a non-personal resource
					// whose requested version sorts ordinally before the installed one is marked
					// retriable; all other cases end as not found.
					if (resource.Version == item.IndexedVersion)
					{
						textRange = resource.CreateTextRangeFromIndexedOffset(item.IndexedOffset.Value, item.IndexedLength.Value);
					}
					else if (resource.CanCreateFromVersioned)
					{
						textRange = resource.TryCreateTextRangeFromVersionedIndexedOffset(item.IndexedVersion, item.IndexedOffset.Value, item.IndexedLength.Value);
					}
					else if (!NotesCoreUtility.IsPersonalResourceId(resource.ResourceId) && string.CompareOrdinal(item.IndexedVersion, resource.Version) < 0)
					{
						// we want to retry with the new version
						return (default, true);
					}
				}
				else if (item.Saved != null)
				{
					textRange = ResourceUtility.TryLoadTextRange(resource, item.Saved);
				}

				if (textRange == null)
					return (default, false);

				var response = await m_resourcesApi.GetMilestonesInRangeAsync(new GetMilestonesInRangeRequestDto
				{
					IndexedOffset = textRange.IndexedOffset,
					IndexedLength = textRange.IndexedLength,
					ResourceId = resource.ResourceId,
				}, cancellationToken);
				var responseMilestones = response != null && response.IsSuccess ? response.Value?.Milestones : null;
				// Picks the first reference in the range whose data type is neither generic nor
				// hidden, saved as a string. It is null when the call fails or no reference
				// qualifies.
				var reference = responseMilestones == null ? null : EnumerableUtility.EmptyIfNull(responseMilestones.SelectMany(x => x.References))
					.Select(DataTypeManager.Instance.LoadReference)
					.Where(x => !x.DataType.IsGeneric && !x.DataType.IsHidden)
					.FirstOrDefault()
					?.SaveToString();

				return (new TextRangeResponse
				{
					ResourceId = textRange.Resource.ResourceId,
					ResourceVersion = textRange.Resource.Version,
					IndexedOffset = textRange.IndexedOffset,
					IndexedLength = textRange.IndexedLength,
					Reference = reference,
				}, default);
			}
		}

		public async Task<IReadOnlyDictionary<string, IReadOnlyList<string>>> GetWordNumberCorporaAsync(IReadOnlyList<string> resourceIds, CancellationToken cancellationToken) =>
			new Dictionary<string, IReadOnlyList<string>>();

		public async Task<IReadOnlyList<WordNumberSet>> GetWordNumbersForTextRangesAsync(IReadOnlyList<(string ResourceId, string ResourceVersion, int IndexedOffset, int IndexedLength)> textRanges, CancellationToken cancellationToken) =>
			new List<WordNumberSet>();

		public async Task<IReadOnlyList<IReadOnlyList<(int IndexedOffset, int IndexedLength)>>> GetTextRangesForWordNumbersAsync(string resourceId, string resourceVersion, IReadOnlyList<WordNumberSet> wordNumberSets, CancellationToken cancellationToken) =>
			new List<IReadOnlyList<(int IndexedOffset, int IndexedLength)>>();

		public WordNumberSet TryLoadWordNumberSet(byte[] bytes) => throw new NotSupportedException();

		public async Task<DataTypePreferences> GetDataTypePreferencesAsync(CancellationToken cancellationToken) => new DataTypePreferences { BibleDataTypes = new string[0], BibleBooks = new int[0] };

		internal NotesDigitalLibraryService(ResourcesApi resourcesApi, ResourceManager resourceManager)
		{
			m_resourcesApi = resourcesApi;
			m_resourceManager = resourceManager;
		}

		private readonly ResourcesApi m_resourcesApi;
		private readonly ResourceManager m_resourceManager;
	}
}
