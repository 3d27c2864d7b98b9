/*
 * Every call is asynchronous except TryLoadWordNumberSet. Resource positions are given as indexed
 * offset and length pairs, and reference sort keys are byte arrays that are ordered with
 * MilestonesData.CompareKeys. The word-number methods work in both directions, mapping text ranges
 * to word numbers and word numbers back to text ranges.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// What the Notes API needs from the user's digital library: milestones, references, rich text, resource versions,
	/// text ranges and word numbers.
	/// </summary>
	public interface INotesDigitalLibraryService
	{
		/// <summary>
		/// The indexed offset and length bound the stretch of one resource version whose milestones
		/// are returned.
		/// </summary>
		Task<MilestonesData> GetMilestonesAsync(string resourceId, string resourceVersion, int indexedOffset, int indexedLength, CancellationToken cancellationToken);

		Task<string> GetBestAnchorDataTypeReferenceAsync(IReadOnlyList<NoteAnchorDto> anchors, CancellationToken cancellationToken);

		Task<IReadOnlyList<ReferenceMilestoneData>> GetReferenceMilestonesAsync(string rawReference, CancellationToken cancellationToken);

		/// <summary>
		/// The returned bytes are ordered with MilestonesData.CompareKeys, which compares byte by
		/// byte and lets the shorter key sort first when one key is a prefix of the other.
		/// </summary>
		Task<byte[]> GetReferenceSortKeyAsync(string rawReference, IReadOnlyList<string> bibleDataTypeNames, CancellationToken cancellationToken);

		Task<ServiceResult> ValidateRichTextXmlAsync(string xml, CancellationToken cancellationToken);

		Task<string> ConvertRichTextXmlToPlainTextAsync(string xml, CancellationToken cancellationToken);

		Task<IReadOnlyList<(string ResourceId, string ResourceVersion)>> GetResourceVersionsAsync(IReadOnlyList<string> resourceIds, CancellationToken cancellationToken);

		/// <summary>
		/// The outer ServiceResult covers the whole batch and each item carries its own inner
		/// ServiceResult.
		/// </summary>
		Task<ServiceResult<IReadOnlyList<ServiceResult<TextRangeResponse>>>> GetTextRangeBatchAsync(IReadOnlyList<TextRangeRequest> items, CancellationToken cancellationToken);

		/// <summary>
		/// The result is keyed by string, with a list of strings for each key.
		/// </summary>
		Task<IReadOnlyDictionary<string, IReadOnlyList<string>>> GetWordNumberCorporaAsync(IReadOnlyList<string> resourceIds, CancellationToken cancellationToken);

		/// <summary>
		/// This maps ranges to word numbers, and GetTextRangesForWordNumbersAsync goes the other
		/// way.
		/// </summary>
		Task<IReadOnlyList<WordNumberSet>> GetWordNumbersForTextRangesAsync(IReadOnlyList<(string ResourceId, string ResourceVersion, int IndexedOffset, int IndexedLength)> textRanges, CancellationToken cancellationToken);

		/// <summary>
		/// The result has one inner list of ranges for each word number set, so one set can map to
		/// several ranges.
		/// </summary>
		Task<IReadOnlyList<IReadOnlyList<(int IndexedOffset, int IndexedLength)>>> GetTextRangesForWordNumbersAsync(string resourceId, string resourceVersion, IReadOnlyList<WordNumberSet> wordNumberSets, CancellationToken cancellationToken);

		/// <summary>
		/// This is the only synchronous member, and it takes raw bytes.
		/// </summary>
		WordNumberSet TryLoadWordNumberSet(byte[] bytes);

		Task<DataTypePreferences> GetDataTypePreferencesAsync(CancellationToken cancellationToken);
	}
}
